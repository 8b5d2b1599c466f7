// Stand-in for Steamworks.NET's SteamAPI and Callback<T>: a queue of callback results delivered on RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static readonly List<(Delegate func, Action<object> run)> s_callbacks = new List<(Delegate, Action<object>)>();
        private static readonly List<object> s_pending = new List<object>();

        public static bool Init()
        {
            SteamUserStats.Load();
            return true;
        }

        public static void Shutdown()
        {
            s_callbacks.Clear();
            s_pending.Clear();
        }

        // Delivers the results queued before this call to the handlers registered for their type.
        public static void RunCallbacks()
        {
            var results = s_pending.ToArray();
            s_pending.Clear();
            // A handler on a destroyed Unity object is dropped, as the garbage collector would drop its Callback.
            s_callbacks.RemoveAll(c => c.func.Target is UnityEngine.Object owner && owner == null);
            foreach (var result in results)
                foreach (var c in s_callbacks.ToArray())
                    c.run(result);
        }

        // Registering the same method of the same object again replaces the earlier registration (the earlier
        // Callback object was let go by its owner).
        internal static void Register(Delegate func, Action<object> run)
        {
            s_callbacks.RemoveAll(c => c.func.Equals(func));
            s_callbacks.Add((func, run));
        }

        internal static void Queue(object result)
        {
            s_pending.Add(result);
        }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private Callback() { }

        public static Callback<T> Create(DispatchDelegate func)
        {
            SteamAPI.Register(func, result => { if (result is T t) func(t); });
            return new Callback<T>();
        }
    }
}
