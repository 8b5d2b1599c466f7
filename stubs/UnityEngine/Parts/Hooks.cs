// Stand-in plumbing: ties the parts (input, animators, event system, prefs) to the engine host's events.
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    /// <summary>
    /// Ties input, animators, the event system and prefs to Engine's frame-start, frame-end, reset
    /// and quit events.
    /// </summary>
    internal static class PartsHooks
    {
#pragma warning disable CA2255 // runs once as the assembly loads, before any frame or reset
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init()
        {
            Engine.FrameStart += () =>
            {
                InputSim.Latch();
                InputAction.UpdateAll();
                Animator.TickAll();
            };
            Engine.FrameEnd += InputSim.ClearDown;
            Engine.WorldReset += () =>
            {
                InputSim.ResetAll();
                EventSystem.current = null;
                Application.ResetPath();
                PlayerPrefs.Unload();
            };
            Engine.Quitting += PlayerPrefs.Save;
        }
    }
}
