// Stand-in for UnityEngine's MonoBehaviour: coroutines and Invoke timers run by the player loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; it goes on in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // When no method matches the name and argument count, Find gives null and this Invoke
            // throws, whereas Unity logs that the coroutine couldn't be started.
            var routine = (IEnumerator)Messages.Find(GetType(), methodName, value == null ? 0 : 1)
                .Invoke(this, value == null ? null : new[] { value });
            Coroutine c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(c => c.owner == this && c.methodName == methodName);
        public void StopAllCoroutines() => Scheduler.Stop(c => c.owner == this);

        public void Invoke(string methodName, float time) => AddTimer(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => AddTimer(methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.timers.RemoveAll(t => t.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.timers.RemoveAll(t => t.owner == this && t.method == methodName);
        public bool IsInvoking() => EngineHost.timers.Any(t => t.owner == this);
        public bool IsInvoking(string methodName) => EngineHost.timers.Any(t => t.owner == this && t.method == methodName);

        void AddTimer(string methodName, float time, float repeatRate) =>
            EngineHost.timers.Add(new EngineHost.Timer { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
    }
}
