// Stand-in for the Unity engine (not Unity's code): coroutines and the yield instructions, run by the
// host's frame loop as Unity runs them (to the first yield at once, then resumed by the frame phases).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        internal float m_waitUntil;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner; m_root = routine; m_methodName = methodName;
            m_stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        public bool isDone { get { return m_isDone; } }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Marks the operation done.</summary>
        internal void Complete()
        {
            if (m_isDone) return;
            m_isDone = true;
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>The coroutine scheduler.</summary>
    public static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal enum Phase { Update, EndOfFrame }

        internal static void Reset() { s_running.Clear(); }

        public static int Count { get { return s_running.Count; } }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_running.ToArray())
                if (co.m_owner == (object)owner && which(co)) Finish(co);
        }

        /// <summary>Stops the coroutines of every behaviour on the object (it was deactivated or destroyed).</summary>
        internal static void StopAll(GameObject go)
        {
            foreach (Coroutine co in s_running.ToArray())
                if (co.m_owner.m_gameObject == (object)go) Finish(co);
        }

        internal static void StopAll(Component c)
        {
            foreach (Coroutine co in s_running.ToArray())
                if (co.m_owner == (object)c) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            s_running.Remove(co);
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction)) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_waitFrame = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) co.m_waitUntil = Time.time + ws.m_seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (w is Coroutine) return ((Coroutine)w).m_done;
            if (Time.frameCount <= co.m_waitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_waitUntil - 1e-5f;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        /// <summary>Resumes every coroutine whose wait is over in this phase of the frame.</summary>
        internal static void Run(Phase phase)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done || !s_running.Contains(co)) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }
    }
}
