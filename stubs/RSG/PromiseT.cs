// Stand-in for the RSG promise library: the promise of a value.
using System;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        /// <summary>onRejected handles a rejection of this promise (not one thrown by onResolved).</summary>
        IPromise Then(Action<T> onResolved, Action<Exception> onRejected);
        /// <summary>The promise of what transform makes of the value.</summary>
        IPromise<U> Then<U>(Func<T, U> transform);
        void Done();
    }

    public class Promise<T> : IPromise<T>
    {
        private readonly Promise inner = new Promise();
        private T value;

        public void Resolve(T resolved)
        {
            value = resolved;
            inner.Resolve();
        }

        public void Reject(Exception ex) => inner.Reject(ex);

        public static IPromise<T> Resolved(T resolved)
        {
            var promise = new Promise<T>();
            promise.Resolve(resolved);
            return promise;
        }

        public IPromise Then(Action<T> onResolved) => inner.Then(() => onResolved(value));
        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected) => inner.Chain(
            () => { onResolved(value); return Promise.Resolved(); },
            ex => { onRejected(ex); return Promise.Resolved(); });
        public IPromise<U> Then<U>(Func<T, U> transform)
        {
            var next = new Promise<U>();
            inner.Then(() => next.Resolve(transform(value))).Catch(next.Reject);
            return next;
        }

        public void Done() => inner.Done();
    }
}
