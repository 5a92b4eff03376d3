// Stand-in for UnityEngine's Coroutine and yield instructions, stepped by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Coroutine parent;        // the coroutine waiting for this one
        internal object wait;             // what the routine last yielded
        internal int frame;               // the frame it yielded in
        internal float until;             // for WaitForSeconds(Realtime)
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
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

    /// <summary>Runs coroutines: each resumes in the phase and frame that its yielded value asks for.</summary>
    internal static class Scheduler
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var c = new Coroutine { owner = owner, routine = routine, parent = parent };
            running.Add(c);
            Step(c);
            return c;
        }

        public static void Stop(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running.Where(c => which(c)).ToArray()) Finish(c, false);
        }

        static void Finish(Coroutine c, bool resumeParent)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in running.Where(w => w.wait == c).ToArray())
                if (resumeParent) Step(w); else Finish(w, false);
        }

        /// <summary>Advances the routine to its next yield; a nested IEnumerator runs as a child.</summary>
        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e, c.owner);
                more = false;
            }
            if (!more) { Finish(c, true); return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
            if (c.wait is IEnumerator nested && !(c.wait is CustomYieldInstruction))
                c.wait = Start(c.owner, nested, c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case Coroutine child: return child.done;
                case WaitForSeconds _: return !endOfFrame && c.frame < Time.frameCount && Time.time >= c.until;
                case CustomYieldInstruction y: return !endOfFrame && c.frame < Time.frameCount && !y.keepWaiting;
                default: return !endOfFrame && c.frame < Time.frameCount;
            }
        }

        /// <summary>One pass after Update (or at the end of the frame) over the coroutines that are due.</summary>
        public static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }
    }
}
