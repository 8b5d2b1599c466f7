// Stand-in for UnityEngine's Input, KeyCode and Cursor, and InputSim: the host's way to press keys and move controls.
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Users;

namespace UnityEngine
{
    /// <summary>
    /// Keys and buttons pressed through InputSim wait in pending sets until Latch moves them into
    /// the sets that GetKeyDown and the actions read, and ClearDown empties those; stick and
    /// pointer values persist with a stamp.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => InputSim.keys.Contains(key);
        public static Vector3 acceleration => InputSim.Acceleration;
    }

    public static class Cursor
    {
        /// <summary>
        /// A plain field here; setting it hides no cursor.
        /// </summary>
        public static bool visible = true;
    }

    public static class InputSim
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>();
        // Vector controls ("position", "leftStick", "rightStick") with the order they were last set in.
        internal static readonly Dictionary<string, (Vector2 value, long stamp)> values = new Dictionary<string, (Vector2, long)>();
        internal static string scheme = "PC";
        static long clock;

        public static Vector3 Acceleration { get; set; }

        public static void PressKey(KeyCode key) => pendingKeys.Add(key);
        public static void PressButton(string gamepadControl) => pendingButtons.Add(gamepadControl);
        public static void SetPointer(Vector2 screenPosition) => values["position"] = (screenPosition, ++clock);
        public static void SetStick(string stick, Vector2 value) => values[stick] = (value, ++clock);

        public static void SwitchDevice(string scheme)
        {
            InputSim.scheme = scheme;
            Gamepad.current = scheme == "PC" ? null : scheme == "PS4" ? new DualShockGamepad() : new Gamepad();
            InputUser.Notify(new InputUser(new InputControlScheme(scheme)), InputUserChange.ControlSchemeChanged, Gamepad.current);
        }

        internal static void Latch()
        {
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            buttons.UnionWith(pendingButtons);
            pendingButtons.Clear();
        }

        internal static void ClearDown()
        {
            keys.Clear();
            buttons.Clear();
        }

        internal static void ResetAll()
        {
            pendingKeys.Clear();
            pendingButtons.Clear();
            ClearDown();
            values.Clear();
            scheme = "PC";
            Gamepad.current = null;
            Acceleration = Vector3.zero;
            Cursor.visible = true;
            InputAction.DisableAll();
        }
    }
}
