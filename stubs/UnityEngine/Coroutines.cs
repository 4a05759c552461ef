// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// Coroutines and the things they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A wait that is polled each frame: the coroutine goes on once keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>Something that completes later (level load, asset request); a coroutine yielding it waits for isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// In this stub, progress is only 0 or 1, and allowSceneActivation and priority are just
        /// stored. In Unity, progress moves through values in between, and setting
        /// allowSceneActivation to false holds a scene load at 0.9 with isDone false.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, atEndOfFrame;
        object waitOn;
        float resumeTime;
        int resumeFrame, endFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        /// <summary>True when the coroutine may run in the normal (after Update) phase.</summary>
        internal bool Ready()
        {
            if (done || atEndOfFrame) return false;
            if (Time.frameCount < resumeFrame) return false;
            switch (waitOn)
            {
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.done;
                case WaitForSeconds _: return Time.time >= resumeTime;
                default: return true;
            }
        }

        internal bool ReadyAtEndOfFrame() => !done && atEndOfFrame && Time.frameCount >= endFrame;

        /// <summary>Runs the routine to its next yield, descending into nested IEnumerators.</summary>
        internal void Step()
        {
            atEndOfFrame = false; waitOn = null;
            while (!done)
            {
                if (stack.Count == 0 || owner.destroyed) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); done = true; return; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                resumeFrame = Time.frameCount + 1;
                // There is no WaitForFixedUpdate case here, so it acts like yield null and resumes
                // in the next frame's normal phase. Unity resumes it after FixedUpdate.
                switch (y)
                {
                    case WaitForSeconds w: waitOn = w; resumeTime = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: atEndOfFrame = true; endFrame = EngineHost.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; break;
                    case Coroutine c: waitOn = c; resumeFrame = Time.frameCount; break;
                    case AsyncOperation a: waitOn = a; resumeFrame = Time.frameCount; break;
                }
                return;
            }
        }
    }
}
