// Stand-in for the Unity engine's GameObject: a named node holding components, active or not.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;
        /// <summary>A prefab kept by Resources: outside every scene, its behaviours never run.</summary>
        internal bool isAsset;
        internal bool active = true;

        public Transform transform { get; private set; }

        /// <summary>The tag, as set in the editor; "MainCamera" marks the main camera.</summary>
        public string tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManager.GetActiveScene();
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var subtree = new List<GameObject>();
            transform.Collect(subtree);
            var before = subtree.ConvertAll(g => g.activeInHierarchy);
            active = value;
            for (int i = 0; i < subtree.Count; i++)
                if (before[i] != subtree[i].activeInHierarchy) Engine.ActiveChanged(subtree[i]);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component, and first those its RequireComponent attributes name; a Transform
        /// kind (such as RectTransform) takes the place of the Transform.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                transform.HandOver(t);
                components[components.IndexOf(transform)] = t;
                transform = t;
                return t;
            }
            components.Add(c);
            if (!Engine.buildingScene && !isAsset && activeInHierarchy) Engine.Activate(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>The first T on this object or below it, depth first, on active objects only unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Active counts from this object down: its own state and its parents' do not, so an inactive
        /// object's active children are searched (the game looks into closed panels and hidden copies so).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var subtree = new List<GameObject>();
            transform.Collect(subtree);
            var list = new List<T>();
            foreach (GameObject go in subtree)
                if (includeInactive || ActiveBelow(go)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        bool ActiveBelow(GameObject go)
        {
            for (; go != this; go = go.transform.parent.gameObject)
                if (!go.active) return false;
            return !destroyed;
        }

        /// <summary>The first T on this object or above it, on active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Calls the method on every behaviour of this object that has one.</summary>
        public void SendMessage(string methodName)
        {
            if (Deliver(methodName) == 0) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls the method on every behaviour of this object and of each of its parents.</summary>
        public void SendMessageUpwards(string methodName)
        {
            int received = 0;
            for (Transform t = transform; t != null; t = t.parent) received += t.gameObject.Deliver(methodName);
            if (received == 0) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        int Deliver(string methodName)
        {
            if (!activeInHierarchy) return 0;
            int received = 0;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && Engine.Has(b, methodName))
                {
                    Engine.Send(b, methodName);
                    received++;
                }
            return received;
        }

        /// <summary>The first active object of that name, or at that path from a root object ("a/b").</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                if (go.transform.parent != null) continue;
                Transform found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }
}
