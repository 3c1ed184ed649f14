// Stand-in for the Unity UI's ToggleGroup: keeps its toggles so that at most one is on.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        internal void Unregister(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        /// <summary>
        /// Unity throws when the toggle is not registered in this group. This stub accepts any
        /// toggle.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
                if (other != toggle) other.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.FindAll(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool oldAllowSwitchOff = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle toggle in toggles.ToArray()) toggle.isOn = false;
            allowSwitchOff = oldAllowSwitchOff;
        }
    }
}
