// Stand-in for UnityEngine's coroutine handles and yield instructions, and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;  // set when started by name
        internal bool done;
        internal int wait;       // what it waits for: Engine.WaitFrame, WaitTime, WaitEnd, WaitChild, WaitAsync
        internal int frame;      // the frame it yielded in
        internal double until;   // WaitForSeconds: scaled time to resume at
        internal AsyncOperation operation;
        internal Coroutine waiter; // the coroutine that yielded this one
    }

    // Scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Unscaled time, run as a nested routine; may be yielded again once it has run out.
    public class WaitForSecondsRealtime : IEnumerator
    {
        readonly float waitTime;
        double until = -1;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public object Current => null;
        public void Reset() { }

        public bool MoveNext()
        {
            if (until < 0) until = Time.unscaledNow + waitTime;
            if (Time.unscaledNow + 1e-6 < until) return true;
            until = -1;
            return false;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
    }
}
