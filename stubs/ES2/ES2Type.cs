// Replacement of the Easy Save 2 plug-in's API, written from the game's calls: the base of the ES2UserType_* classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// A value of a registered type is written and read by its ES2Type. Every non-abstract subclass
/// found in the loaded assemblies is created once and registered for the type it names.
/// </summary>
public abstract class ES2Type
{
    public Type type;

    static readonly Dictionary<Type, ES2Type> registry = new Dictionary<Type, ES2Type>();
    static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
    static int scannedCount;

    public ES2Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object obj, ES2Writer writer);

    public abstract object Read(ES2Reader reader);

    /// <summary>Fills an existing object: by default reads a new one and copies its public fields into c.</summary>
    public virtual void Read(ES2Reader reader, object c)
    {
        object read = Read(reader);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            f.SetValue(c, f.GetValue(read));
        }
    }

    /// <summary>
    /// A scene component: the one in the scene, else a new GameObject holding a new one.
    /// Any other type: a new instance.
    /// </summary>
    public static T GetOrCreate<T>()
    {
        Type t = typeof(T);
        if (!typeof(UnityEngine.Component).IsAssignableFrom(t))
        {
            return Activator.CreateInstance<T>();
        }
        UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(t);
        if (found != null)
        {
            return (T)(object)found;
        }
        return (T)(object)new UnityEngine.GameObject(t.Name).AddComponent(t);
    }

    /// <summary>The registered ES2Type of a type, or null. Assemblies loaded since the last scan are scanned on a miss.</summary>
    internal static ES2Type Get(Type t)
    {
        lock (registry)
        {
            if (registry.TryGetValue(t, out ES2Type found))
            {
                return found;
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == scannedCount)
            {
                return null;
            }
            scannedCount = assemblies.Length;
            foreach (Assembly assembly in assemblies)
            {
                if (scanned.Add(assembly))
                {
                    Register(assembly);
                }
            }
            registry.TryGetValue(t, out found);
            return found;
        }
    }

    static void Register(Assembly assembly)
    {
        Type[] types;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types.Where(x => x != null).ToArray();
        }
        catch (Exception)
        {
            return;
        }
        foreach (Type candidate in types)
        {
            if (candidate.IsAbstract || candidate.ContainsGenericParameters || !typeof(ES2Type).IsAssignableFrom(candidate)
                || candidate.GetConstructor(Type.EmptyTypes) == null)
            {
                continue;
            }
            var es2Type = (ES2Type)Activator.CreateInstance(candidate);
            registry.TryAdd(es2Type.type, es2Type);
        }
    }
}
