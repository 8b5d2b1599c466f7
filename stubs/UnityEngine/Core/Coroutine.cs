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
        internal int wait;       // what it waits for: Engine.WaitFrame, WaitTime, WaitEnd, WaitFixed, WaitChild, WaitAsync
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

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Run as a nested routine that waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Unscaled time; may be yielded again once it has run out.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        double until = -1;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledNow + waitTime;
                if (Time.unscaledNow + 1e-6 < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
    }
}
