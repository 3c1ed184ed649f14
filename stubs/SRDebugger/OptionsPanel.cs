// Plain stand-in for SRDebugger's options panel: its controls set a public property or run a public
// method of the options object (the game's SROptions.Current) by name, as the panel's rows do.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace SRDebugger
{
    public class OptionsPanel : MonoBehaviour
    {
        public object options;

        /// <summary>Sets the property to value (an enum member name, a number, true/false or text).</summary>
        public void Set(string property, string value)
        {
            PropertyInfo p = options.GetType().GetProperty(property);
            if (p == null) throw new ArgumentException("no option " + property);
            object v = p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, value, true) : Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture);
            p.SetValue(options, v);
            Debug.Log("SRDebugger: " + property + " = " + v);
        }

        /// <summary>Runs the option method of that name, as its button does.</summary>
        public void Run(string method)
        {
            MethodInfo m = options.GetType().GetMethod(method, Type.EmptyTypes);
            if (m == null) throw new ArgumentException("no option " + method);
            Debug.Log("SRDebugger: " + method);
            try { m.Invoke(options, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
