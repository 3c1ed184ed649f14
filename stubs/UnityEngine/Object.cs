// Stand-in for the Unity engine's Object: names, destruction at the end of the frame, look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            // A destroyed object still gives its name in this stub, whereas Unity throws when the
            // name of a destroyed object is read.
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroyQueue.Add(obj);
        }

        /// <summary>Destroys the object after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Engine.delayedDestroys.Add((obj, Time.time + t));
        }

        /// <summary>A copy of the object; for a GameObject or component, of its whole tree (see Cloner), woken at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>A copy placed under parent, keeping the original's local position.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.scene = new SceneManagement.Scene("DontDestroyOnLoad");
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in new List<GameObject>(Engine.objects))
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            // The hash here comes from the runtime's object identity, whereas Unity's comes from
            // the object's instance ID.
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // This gives the short type name, such as "Box (GameObject)", whereas Unity writes the
            // full name, "Box (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }
    }
}
