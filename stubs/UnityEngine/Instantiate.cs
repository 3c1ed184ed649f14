// The engine stand-in's copying for Object.Instantiate (not a Unity type): it copies an object tree
// and its components' serialized fields, as Unity does, pointing references inside the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly object Skip = new object();

        /// <summary>Copies original's tree (the tree of its GameObject, for a component) and returns the copy of original.</summary>
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var originals = new List<GameObject>();
            root.transform.Collect(originals);
            var copies = new List<GameObject>();
            foreach (GameObject g in originals)
            {
                var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
                map[g] = copy;
                copies.Add(copy);
                foreach (Component c in g.components)
                {
                    if (c.destroyed) continue;
                    if (c is Transform)
                    {
                        if (c.GetType() != typeof(Transform)) copy.AddComponent(c.GetType());
                        map[c] = copy.transform;
                        continue;
                    }
                    var made = (Component)Activator.CreateInstance(c.GetType());
                    made.gameObject = copy;
                    copy.components.Add(made);
                    map[c] = made;
                }
            }
            for (int i = 0; i < originals.Count; i++)
            {
                Transform from = originals[i].transform, to = copies[i].transform;
                if (i > 0) to.SetParent(((GameObject)map[from.parent.gameObject]).transform, false);
                to.localPosition = from.localPosition;
                to.localRotation = from.localRotation;
                to.localScale = from.localScale;
            }
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from) CopyComponent(from, (Component)pair.Value, map);

            GameObject rootCopy = copies[0];
            rootCopy.name = root.name + "(Clone)";
            if (parent != null) rootCopy.transform.SetParent(parent, false);
            if (placed || parent == null)
            {
                rootCopy.transform.position = placed ? position : root.transform.position;
                rootCopy.transform.rotation = placed ? rotation : root.transform.rotation;
            }
            if (!Engine.buildingScene)
                foreach (GameObject copy in copies)
                    if (copy.activeInHierarchy)
                        foreach (Component c in copy.components.ToArray()) Engine.Activate(c as MonoBehaviour);
            return (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            // Unity copies only an asset's serialized data, but here every instance field at each
            // level of the type is copied as it is, private and non-serialized ones too, without
            // running a constructor, so reference values such as lists stay shared with the
            // original.
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            for (Type t = original.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            for (Type t = from.GetType(); t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyFields(t, from, to, map);
        }

        /// <summary>Copies the fields that Unity serializes: in the game's types the public or [SerializeField] ones;
        /// in the engine stand-in's own components all of them, which hold their inspector state.</summary>
        static void CopyFields(Type t, object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != engine) continue;
                if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = CloneValue(f.GetValue(from), map);
                if (value != Skip) f.SetValue(to, value);
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy, while Unity's serialization gives the clone an
            // empty array, List or serializable class object in its place.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            // An instance reached twice, through two fields or a cycle, gives one shared copy
            // here; without SerializeReference, Unity writes each field's value on its own, so the
            // clone gets separate copies.
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(Element(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(Element(item, map));
                return copy;
            }
            if (value is Events.UnityEvent unityEvent)
            {
                // Persistent listeners aimed at a behaviour or object inside the tree call its copy.
                var copy = (Events.UnityEvent)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (Events.UnityAction call in unityEvent.persistent)
                    copy.AddPersistentListener(call.Target is Object target && map.TryGetValue(target, out object to)
                        ? (Events.UnityAction)Delegate.CreateDelegate(typeof(Events.UnityAction), to, call.Method) : call);
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(value is Delegate))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyFields(t, value, copy, map);
                return copy;
            }
            return Skip;
        }

        static object Element(object item, Dictionary<object, object> map)
        {
            object copy = CloneValue(item, map);
            return copy == Skip ? item : copy;
        }
    }
}
