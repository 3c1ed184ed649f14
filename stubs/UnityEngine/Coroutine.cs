// Stand-in for the Unity engine's coroutines and the things they wait on, in game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int yieldFrame = -1;
        float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _:
                    return Time.time >= resumeTime - 1e-4f;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine c:
                    return c.done;
                default:
                    // WaitForEndOfFrame lands here and resumes on a later frame; Unity resumes it
                    // at the end of the same frame.
                    return Time.frameCount > yieldFrame;
            }
        }

        /// <summary>Runs the routine up to its next yield, once what it waits on is over.</summary>
        internal void Step()
        {
            if (done || !Ready()) return;
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested && !(nested is CustomYieldInstruction))
                    {
                        stack.Push(nested);
                        continue;
                    }
                    waitingOn = top.Current;
                    yieldFrame = Time.frameCount;
                    if (waitingOn is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                    if (waitingOn is WaitForSecondsRealtime r) resumeTime = Time.time + r.waitTime;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits in game time too: the stand-in's clock is the frame clock.</summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
