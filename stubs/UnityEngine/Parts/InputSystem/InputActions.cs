// Stand-in for the Input System's InputAction, InputActionMap and InputActionType, fed by InputSim.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Actions read InputSim on each UpdateAll: only enabled ones update, a button performs on
    /// every frame one of its controls is down, and a value action performs when its vector changes
    /// and cancels on its return to zero.
    /// </summary>
    public enum InputActionType { Value, Button }

    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();

        readonly List<string> bindings = new List<string>();
        object value;   // null while at its default

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }
        public bool triggered { get; private set; }

        public event Action<CallbackContext> performed, canceled;

        internal InputAction(string name, InputActionType type)
        {
            this.name = name;
            this.type = type;
        }

        /// <summary>
        /// Only the path is kept; interactions, processors and groups have no effect in this stub.
        /// </summary>
        public void AddBinding(string path, string interactions = null, string processors = null, string groups = null)
        {
            bindings.Add(path);
        }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            enabledActions.Add(this);
        }

        public void Disable()
        {
            enabled = false;
            // Disabling drops the value without invoking canceled, unlike Unity, which cancels an
            // action in progress.
            value = null;
            triggered = false;
            enabledActions.Remove(this);
        }

        public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

        internal static void UpdateAll()
        {
            foreach (var action in enabledActions.ToArray())
                if (action.enabled) action.Update();
        }

        internal static void DisableAll()
        {
            foreach (var action in enabledActions.ToArray()) action.Disable();
        }

        // Reads the bound controls: a button is pressed when one of its keys or gamepad buttons was pressed
        // this frame; a value action takes the vector control set most recently.
        void Update()
        {
            bool pressed = false;
            long stamp = -1;
            Vector2 vector = Vector2.zero;
            foreach (var path in bindings)
            {
                string control = path.Substring(path.IndexOf('/') + 1);
                if (path.StartsWith("<Keyboard>", StringComparison.OrdinalIgnoreCase))
                    pressed |= InputSim.keys.Contains(KeyOf(control));
                else if (InputSim.values.TryGetValue(control, out var v))
                {
                    if (v.stamp > stamp) { stamp = v.stamp; vector = v.value; }
                }
                else
                    pressed |= InputSim.buttons.Contains(control);
            }
            object next = type == InputActionType.Button ? (pressed ? 1f : null) : vector != Vector2.zero ? vector : null;
            triggered = false;
            bool changed = !Equals(next, value);
            value = next;
            var context = new CallbackContext(this);
            if (next == null)
            {
                if (changed) canceled?.Invoke(context);
                return;
            }
            if (!changed && type != InputActionType.Button) return;   // a button performs on every press
            triggered = true;
            performed?.Invoke(context);
        }

        static KeyCode KeyOf(string control) =>
            control.Equals("enter", StringComparison.OrdinalIgnoreCase) ? KeyCode.Return
            : Enum.TryParse(control, true, out KeyCode key) ? key : KeyCode.None;

        public struct CallbackContext
        {
            readonly InputAction action;

            internal CallbackContext(InputAction action) { this.action = action; }

            public TValue ReadValue<TValue>() where TValue : struct => action.ReadValue<TValue>();
        }
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public string name { get; }

        public InputActionMap(string name = null) { this.name = name; }

        public InputAction AddAction(string name, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string groups = null, string expectedControlLayout = null)
        {
            var action = new InputAction(name, type);
            if (binding != null) action.AddBinding(binding, interactions, processors, groups);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }
}
