// Stand-in for the Input System's PlayerInput, InputDevice, Gamepad, DualShockGamepad and InputUser (scheme changes from InputSim).
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Device types that only hold state: Gamepad.current changes only through
    /// InputSim.SwitchDevice, and SetMotorSpeeds records speeds without driving any motor.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme => InputSim.scheme;
    }

    public class InputDevice { }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }

        // Stand-in: the motor speeds last asked for.
        public float lowFrequencyMotorSpeed { get; private set; }
        public float highFrequencyMotorSpeed { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            lowFrequencyMotorSpeed = lowFrequency;
            highFrequencyMotorSpeed = highFrequency;
        }

        public void ResetHaptics() => SetMotorSpeeds(0f, 0f);
    }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad { }
}

namespace UnityEngine.InputSystem.Users
{
    public enum InputUserChange { ControlSchemeChanged }

    public struct InputControlScheme
    {
        public string name { get; }

        public InputControlScheme(string name) { this.name = name; }
    }

    public struct InputUser
    {
        public static event Action<InputUser, InputUserChange, InputDevice> onChange;

        public InputControlScheme? controlScheme { get; }

        internal InputUser(InputControlScheme scheme) { controlScheme = scheme; }

        internal static void Notify(InputUser user, InputUserChange change, InputDevice device) => onChange?.Invoke(user, change, device);
    }
}
