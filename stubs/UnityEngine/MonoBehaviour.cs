// Stand-in for the Unity engine's MonoBehaviour: the engine calls its messages by name (see Engine).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        /// <summary>Runs the routine up to its first yield; on an inactive object it logs an error and does not start.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Starts the routine that the method of that name returns.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = Engine.Call(this, methodName) as IEnumerator;
            if (routine != null) return StartCoroutine(routine);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this && c.root == routine) c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this) c.done = true;
        }

        /// <summary>Calls the method of that name after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>Drops the calls of that name that Invoke asked for on this behaviour.</summary>
        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }
}
