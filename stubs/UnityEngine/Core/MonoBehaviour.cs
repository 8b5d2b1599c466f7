// Stand-in for UnityEngine.MonoBehaviour: script components, with coroutines and Invoke timers.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started, startQueued;
        internal int coroutineCount;
        internal Action update, fixedUpdate, lateUpdate;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var h = Engine.Handler(GetType(), methodName);
            if (h == null || !Engine.Running(go))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name + "!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)h.method.Invoke(this, null), methodName);
        }

        // Stops the coroutine running this very enumerator.
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

        // Stops the coroutines started by StartCoroutine(methodName).
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddTimer(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelTimers(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelTimers(this, methodName);

        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }
}
