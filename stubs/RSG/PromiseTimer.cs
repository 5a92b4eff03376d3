// Stand-in for the RSG promise library: promises that settle on a timer driven by Update.
using System;
using System.Collections.Generic;

namespace RSG
{
    public struct TimeData
    {
        /// <summary>Seconds since the wait began.</summary>
        public float elapsedTime;
        /// <summary>Seconds passed in the current Update.</summary>
        public float deltaTime;
    }

    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);
        /// <summary>Resolves at the first Update whose check returns true; a throwing check rejects.</summary>
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        /// <summary>Rejects a pending wait of this timer with PromiseCancelledException; other promises are ignored.</summary>
        void Cancel(IPromise promise);
        void Update(float deltaTime);
    }

    public class PromiseCancelledException : Exception
    {
        public PromiseCancelledException(string message) : base(message) { }
    }

    public class PromiseTimer : IPromiseTimer
    {
        private class Wait
        {
            public Promise promise;
            public Func<TimeData, bool> predicate;
            public double start;
        }

        private readonly List<Wait> waits = new List<Wait>();
        private double now;

        public IPromise WaitFor(float seconds) => WaitUntil(t => t.elapsedTime >= seconds);

        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var wait = new Wait { promise = new Promise(), predicate = predicate, start = now };
            waits.Add(wait);
            return wait.promise;
        }

        public void Cancel(IPromise promise)
        {
            var wait = waits.Find(w => w.promise == promise);
            if (wait == null) return;
            waits.Remove(wait);
            wait.promise.Reject(new PromiseCancelledException("the wait was cancelled"));
        }

        /// <summary>Checks the waits begun before this call; waits begun during it are first checked next time.</summary>
        public void Update(float deltaTime)
        {
            now += deltaTime;
            foreach (var wait in waits.ToArray())
            {
                if (!waits.Contains(wait)) continue; // cancelled by an earlier callback
                bool done;
                try { done = wait.predicate(new TimeData { elapsedTime = (float)(now - wait.start), deltaTime = deltaTime }); }
                catch (Exception ex)
                {
                    waits.Remove(wait);
                    wait.promise.Reject(ex);
                    continue;
                }
                if (!done) continue;
                waits.Remove(wait);
                wait.promise.Resolve();
            }
        }
    }
}
