// Stand-in for UnityEngine.Events: listeners added in code, raised by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>Stand-in only: the listeners added while a scene or prefab is built, as wired in the inspector
        /// (Unity's persistent listeners): Instantiate copies these, not those added at run time.</summary>
        internal readonly List<UnityAction> persistent = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
            if (Engine.buildingScene) persistent.Add(call);
        }

        internal void AddPersistentListener(UnityAction call)
        {
            listeners.Add(call);
            persistent.Add(call);
        }

        /// <summary>
        /// Both removals here also drop listeners added while building, so those stop firing;
        /// Unity's RemoveListener and RemoveAllListeners leave persistent listeners in place.
        /// </summary>
        public void RemoveListener(UnityAction call) { listeners.Remove(call); persistent.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); persistent.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in listeners.ToArray()) call(arg0, arg1);
        }
    }
}
