// Stand-in for Unity's coroutine and Invoke scheduling (part of the engine host's frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal const int WaitFrame = 0, WaitTime = 1, WaitEnd = 2, WaitChild = 3, WaitAsync = 4;

        sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string name;
            internal MessageHandler handler;
            internal double due;
            internal float rate; // <= 0: once
            internal bool dead;
        }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();

        // Runs the routine up to its first yield; refused on an object out of play.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!Running(owner.go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            owner.coroutineCount++;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (co.done) return;
            if (!more)
            {
                End(co);
                var waiter = co.waiter;
                if (waiter != null && !waiter.done) Step(waiter);
                return;
            }
            co.frame = Time.frameCount;
            // Any other yielded value waits one frame here, a WaitForFixedUpdate included, unlike
            // Unity, which resumes that one after the next physics step.
            co.wait = WaitFrame;
            switch (co.routine.Current)
            {
                case WaitForSeconds w:
                    co.wait = WaitTime;
                    co.until = Time.now + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.wait = WaitEnd;
                    break;
                case AsyncOperation op:
                    co.wait = WaitAsync;
                    co.operation = op;
                    break;
                case Coroutine child:
                    Await(co, child);
                    break;
                case IEnumerator nested:
                    Await(co, StartCoroutine(co.owner, nested, null));
                    break;
            }
        }

        static void Await(Coroutine co, Coroutine child)
        {
            if (child == null || child.done) return;
            co.wait = WaitChild;
            child.waiter = co;
        }

        static void End(Coroutine co)
        {
            co.done = true;
            co.owner.coroutineCount--;
        }

        // Resumes the coroutines whose wait is over at this point of the frame.
        static void ResumeCoroutines(int point)
        {
            for (int i = 0, n = coroutines.Count; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                bool ready;
                switch (co.wait)
                {
                    case WaitFrame: ready = point == WaitFrame && co.frame < Time.frameCount; break;
                    case WaitTime: ready = point == WaitFrame && co.frame < Time.frameCount && Time.now + Eps >= co.until; break;
                    case WaitAsync: ready = point == WaitFrame && co.operation.isDone; break;
                    case WaitChild: ready = false; break;
                    default: ready = point == co.wait; break;
                }
                if (ready) Step(co);
            }
        }

        // Stops the owner's coroutines that match (all when match is null).
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            if (owner.coroutineCount == 0) return;
            foreach (var co in coroutines)
                if (!co.done && co.owner == owner && (match == null || match(co))) End(co);
        }

        internal static void AddTimer(MonoBehaviour owner, string name, float delay, float rate)
        {
            var h = Handler(owner.GetType(), name);
            if (h == null || h.hasArg)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            // A rate of zero or less makes the timer fire once here, unlike Unity, whose
            // InvokeRepeating rejects so small a repeat rate.
            timers.Add(new Timer { owner = owner, name = name, handler = h, due = Time.now + delay, rate = rate });
        }

        internal static void CancelTimers(MonoBehaviour owner, string name)
        {
            foreach (var t in timers)
                if (t.owner == owner && (name == null || t.name == name)) t.dead = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (var t in timers)
                if (!t.dead && t.owner == owner && t.name == name) return true;
            return false;
        }

        // Invoke timers run on scaled time, whether or not their object is active; they end with it.
        static void RunTimers()
        {
            for (int i = 0; i < timers.Count; i++)
            {
                var t = timers[i];
                while (!t.dead && t.due <= Time.now + Eps)
                {
                    if (t.owner.destroyed) t.dead = true;
                    else if (t.rate > 0f) t.due += t.rate;
                    else t.dead = true;
                    if (!t.owner.destroyed) Call(t.owner, t.handler, null);
                }
            }
            timers.RemoveAll(t => t.dead);
        }
    }
}
