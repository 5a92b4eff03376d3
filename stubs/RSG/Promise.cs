// Stand-in for the RSG promise library: the promise without a value, its chaining and combinators.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        /// <summary>Handles a rejection; the returned promise resolves once the handler has run.</summary>
        IPromise Catch(Action<Exception> onRejected);
        /// <summary>Runs onComplete either way, then passes the original outcome on.</summary>
        IPromise Finally(Action onComplete);
        /// <summary>Ends a chain: a rejection reaching it goes to Promise.UnhandledException.</summary>
        void Done();
    }

    public interface IPendingPromise
    {
        void Resolve();
    }

    /// <summary>Callbacks run synchronously when the promise settles (at once if it already has).</summary>
    public class Promise : IPromise, IPendingPromise
    {
        /// <summary>Rejections that reach Done(); without a handler they are logged as exceptions, except a
        /// timer's cancelled wait, which the code cancels on purpose.</summary>
        public static event Action<Exception> UnhandledException;

        private bool settled;
        private Exception error;
        private List<Action> waiting = new List<Action>();

        public void Resolve() => Settle(null);
        public void Reject(Exception ex) => Settle(ex ?? new ArgumentNullException(nameof(ex)));

        private void Settle(Exception ex)
        {
            if (settled) throw new InvalidOperationException("the promise is already settled");
            settled = true;
            error = ex;
            var callbacks = waiting;
            waiting = null;
            foreach (var callback in callbacks) callback();
        }

        /// <summary>Calls back with the rejection (null when resolved) once settled.</summary>
        internal void OnSettled(Action<Exception> callback)
        {
            if (settled) callback(error);
            else waiting.Add(() => callback(error));
        }

        internal IPromise Chain(Func<IPromise> onResolved, Func<Exception, IPromise> onRejected)
        {
            var next = new Promise();
            OnSettled(ex =>
            {
                Promise step;
                try { step = (Promise)(ex == null ? onResolved() : onRejected(ex)); }
                catch (Exception thrown) { next.Reject(thrown); return; }
                step.OnSettled(next.Settle);
            });
            return next;
        }

        public IPromise Then(Action onResolved) => Chain(() => { onResolved(); return Resolved(); }, Rejected);
        public IPromise Then(Func<IPromise> onResolved) => Chain(onResolved, Rejected);
        public IPromise Catch(Action<Exception> onRejected) => Chain(Resolved, ex => { onRejected(ex); return Resolved(); });
        public IPromise Finally(Action onComplete) =>
            Chain(() => { onComplete(); return Resolved(); }, ex => { onComplete(); return Rejected(ex); });

        public void Done() => OnSettled(ex =>
        {
            if (ex == null) return;
            if (UnhandledException != null) UnhandledException(ex);
            else if (!(ex is PromiseCancelledException)) UnityEngine.Debug.LogException(ex);
        });

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        /// <summary>Resolves when every promise has resolved; rejects with the first rejection.</summary>
        public static IPromise All(params IPromise[] promises)
        {
            var all = new Promise();
            var left = promises.Length;
            if (left == 0) all.Resolve();
            foreach (Promise promise in promises)
                promise.OnSettled(ex =>
                {
                    if (all.settled) return;
                    if (ex != null) all.Reject(ex);
                    else if (--left == 0) all.Resolve();
                });
            return all;
        }

        /// <summary>Settles like the first of the promises to settle.</summary>
        public static IPromise Race(params IPromise[] promises)
        {
            if (promises.Length == 0) throw new ArgumentException("Race needs at least one promise");
            var race = new Promise();
            foreach (Promise promise in promises)
                promise.OnSettled(ex => { if (!race.settled) race.Settle(ex); });
            return race;
        }

        /// <summary>Starts each step only after the previous one resolved; a rejection skips the rest.</summary>
        public static IPromise Sequence(IEnumerable<Func<IPromise>> steps) =>
            steps.Aggregate(Resolved(), (chain, step) => chain.Then(step));
    }
}
