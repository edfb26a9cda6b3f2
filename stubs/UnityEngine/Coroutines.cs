// Stand-in for Unity's message calls by name and its coroutine scheduler: a coroutine runs to its
// first yield at once, then resumes by what it yielded (next frame, scaled or real seconds, a
// condition, end of frame, another coroutine, a load or a web request). It stops with its object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name, private ones of base classes included.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            return cache[(type, name)] = found;
        }

        internal static bool Send(MonoBehaviour b, string name, object arg) => Send(b, name, arg, out _);
        internal static bool Send(MonoBehaviour b, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return false;
            try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root, routine;
        internal string methodName;
        internal bool done;
        // What the coroutine waits on: next frame, a time, a condition, end of frame or another one.
        internal int frame;
        internal float until = -1, realUntil = -1;
        internal CustomYieldInstruction custom;
        internal AsyncOperation operation;
        internal Coroutine inner;
        internal bool endOfFrame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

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

    /// <summary>
    /// Only internal code sets isDone and progress, and there is no completed event or
    /// allowSceneActivation as on Unity's AsyncOperation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, routine = routine, methodName = methodName };
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running.ToArray())
                if (match(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            running.Remove(co);
            // Whoever waits on this coroutine goes on now.
            foreach (Coroutine waiter in running.ToArray())
                if (waiter.inner == co && !waiter.done && !waiter.owner.destroyed && waiter.owner.gameObject.activeInHierarchy)
                { waiter.inner = null; Advance(waiter); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool moved;
                try { moved = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!moved) { Finish(co); return; }
                object y = co.routine.Current;
                co.frame = Time.frameCount;
                co.until = co.realUntil = -1;
                co.custom = null; co.operation = null; co.inner = null; co.endOfFrame = false;
                switch (y)
                {
                    case WaitForSeconds w: co.until = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    case CustomYieldInstruction c:
                        if (!c.keepWaiting) continue;
                        co.custom = c; return;
                    case Coroutine inner:
                        if (inner.done) continue;
                        co.inner = inner; return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.operation = op; return;
                    case IEnumerator nested:
                        Coroutine child = Start(co.owner, nested, null);
                        if (child == null || child.done) continue;
                        co.inner = child; return;
                    default: return;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.endOfFrame) return endOfFrame;
            if (endOfFrame || co.inner != null || Time.frameCount <= co.frame) return false;
            if (co.until >= 0) return Time.time >= co.until;
            if (co.custom != null) return !co.custom.keepWaiting;
            if (co.operation != null) return co.operation.isDone;
            return true;
        }

        /// <summary>Resumes the coroutines whose wait is over (the end-of-frame ones, or the rest).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e) { Debug.LogException(e); Finish(co); continue; }
                if (ready) Advance(co);
            }
        }
    }
}
