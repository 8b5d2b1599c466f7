using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the Input System's generated wrapper: one map,
/// ShipControll, with bindings for the control schemes "PC", "XBOX" and "PS4".
/// </summary>
public class PlayerInputActions
{
    private readonly InputActionMap m_ShipControll = new InputActionMap("ShipControll");

    public PlayerInputActions()
    {
        ShipControll = new ShipControllActions(m_ShipControll);
    }

    public ShipControllActions ShipControll { get; }

    public void Enable() => m_ShipControll.Enable();

    public void Disable() => m_ShipControll.Disable();

    public struct ShipControllActions
    {
        /// <summary>
        /// Pointer position under "PC", left stick on gamepads.
        /// </summary>
        public InputAction FlyShip { get; }
        /// <summary>
        /// Right stick.
        /// </summary>
        public InputAction FlyDrones { get; }
        public InputAction Back { get; }
        public InputAction UseShockWave { get; }
        public InputAction UseStopTime { get; }

        public ShipControllActions(InputActionMap map)
        {
            FlyShip = map.AddAction("FlyShip", InputActionType.Value, expectedControlLayout: "Vector2");
            FlyShip.AddBinding("<Pointer>/position", groups: "PC");
            FlyShip.AddBinding("<Gamepad>/leftStick", groups: "XBOX;PS4");

            FlyDrones = map.AddAction("FlyDrones", InputActionType.Value, expectedControlLayout: "Vector2");
            FlyDrones.AddBinding("<Gamepad>/rightStick", groups: "XBOX;PS4");

            Back = map.AddAction("Back", InputActionType.Button);
            Back.AddBinding("<Keyboard>/escape", groups: "PC");
            Back.AddBinding("<Gamepad>/start", groups: "XBOX;PS4");

            UseShockWave = map.AddAction("UseShockWave", InputActionType.Button);
            UseShockWave.AddBinding("<Keyboard>/q", groups: "PC");
            UseShockWave.AddBinding("<Gamepad>/buttonWest", groups: "XBOX;PS4");

            UseStopTime = map.AddAction("UseStopTime", InputActionType.Button);
            UseStopTime.AddBinding("<Keyboard>/e", groups: "PC");
            UseStopTime.AddBinding("<Gamepad>/buttonNorth", groups: "XBOX;PS4");
        }
    }
}
