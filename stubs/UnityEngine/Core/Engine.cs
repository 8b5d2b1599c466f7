// Stand-in for the Unity player loop: the host's entry points (build list, frames, prefabs) and the frame order.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        const double FixedStep = 0.02, Eps = 1e-6;

        internal static event Action FrameStart, FrameEnd, WorldReset, Quitting;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene = new Scene("", -1);
        static int pendingLoad = -1;
        static AsyncOperation pendingOp;
        static bool inFrame, quitRequested;
        static double fixedTime;

        public static bool HasQuit { get; private set; }

        // A new world: every object goes (OnDisable/OnDestroy run), the build list, time and the quit flag are cleared.
        public static void Reset()
        {
            building = false;
            inFrame = true; // loads and quits asked for by OnDisable/OnDestroy are dropped below
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && objects[i].transform.parent is null) DestroyNow(objects[i]);
            foreach (var prefab in prefabs) DestroyNow(prefab);
            objects.Clear();
            prefabs.Clear();
            deferred.Clear();
            toDestroy.Clear();
            pendingStart.Clear();
            updaters.Clear();
            fixedUpdaters.Clear();
            lateUpdaters.Clear();
            coroutines.Clear();
            timers.Clear();
            Physics2D.Clear();
            Renderer.all.Clear();
            Camera.all.Clear();
            scenes.Clear();
            activeScene = new Scene("", -1);
            pendingLoad = -1;
            pendingOp = null;
            inFrame = quitRequested = HasQuit = false;
            fixedTime = 0;
            Time.Reset();
            Raise(WorldReset);
        }

        // Appends a scene to the build list; its build index is its position.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // A prefab: a GameObject kept out of the running scene (no Awake, no Update, not found, not unloaded).
        public static GameObject CreatePrefab(string name) => new GameObject(name, typeof(Transform), true);

        public static void Run(float seconds, float realDelta = FrameTime)
        {
            for (double t = 0; t < seconds - Eps && !HasQuit; t += realDelta) Frame(realDelta);
        }

        public static void Frame(float realDelta = FrameTime)
        {
            if (HasQuit) return;
            inFrame = true;
            Time.Advance(realDelta);
            Raise(FrameStart);
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= FixedStep - Eps)
            {
                fixedTime -= FixedStep;
                Time.inFixed = true;
                Each(fixedUpdaters, b => b.fixedUpdate);
                Physics2D.Step();
                Time.inFixed = false;
            }
            Each(updaters, b => b.update);
            RunTimers();
            ResumeCoroutines(WaitFrame);
            Each(lateUpdaters, b => b.lateUpdate);
            Renderer.UpdateVisibility();
            ResumeCoroutines(WaitEnd);
            Raise(FrameEnd);
            RunDestroys();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                var op = pendingOp;
                pendingLoad = -1;
                pendingOp = null;
                LoadNow(index);
                op.isDone = true;
            }
            Compact();
            inFrame = false;
            if (quitRequested) Quit();
        }

        // Sends a message (e.g. "OnApplicationFocus", false) to every behaviour on active objects.
        public static void SendMessageToAll(string message, object arg = null)
        {
            for (int i = 0, n = objects.Count; i < n && i < objects.Count; i++)
                if (Running(objects[i])) SendMessage(objects[i], message, arg);
        }

        internal static void RequestQuit()
        {
            if (inFrame) quitRequested = true;
            else Quit();
        }

        static void Quit()
        {
            quitRequested = false;
            SendMessageToAll("OnApplicationQuit");
            Raise(Quitting);
            HasQuit = true;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        // Loads at the end of the frame, or at once when no frame is running.
        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build list");
                return null;
            }
            if (inFrame)
            {
                pendingLoad = index;
                return pendingOp ??= new AsyncOperation();
            }
            LoadNow(index);
            return new AsyncOperation { isDone = true };
        }

        // Unloads every object not kept by DontDestroyOnLoad, builds the scene, then wakes what the build made.
        // A load asked for meanwhile waits for the end of a frame.
        static void LoadNow(int index)
        {
            bool wasInFrame = inFrame;
            inFrame = true;
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (!go.destroyed && go.transform.parent is null && !go.keep) DestroyNow(go);
            }
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); }
            catch (Exception e) { LogException(e); }
            building = false;
            for (int i = 0; i < deferred.Count; i++)
            {
                deferred[i].pendingWake = false;
                SyncObject(deferred[i]);
            }
            deferred.Clear();
            inFrame = wasInFrame;
        }

        static void Raise(Action hook)
        {
            try { hook?.Invoke(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.ToString());
    }
}
