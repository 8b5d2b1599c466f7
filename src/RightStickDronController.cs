/*
 * Shows the FlyDrones stick on screen by placing a joystick transform around this object. The
 * stick vector, scaled by maxDistance, is added to this object's position every frame. Releasing
 * the stick zeroes the input, which snaps the joystick back to the centre.
 */
using UnityEngine;

public class RightStickDronController : MonoBehaviour
{
    [SerializeField]
    Transform joystick;
    [SerializeField]
    float maxDistance;

    Vector3 startPos;
    private PlayerInputActions inputActions;
    private Vector2 droneRotateInput;

    private void OnEnable()
    {
        inputActions.Enable();
    }

    private void OnDisable()
    {
        inputActions.Disable();
    }

    void Awake()
    {
        // Created in Awake so that OnEnable can enable it.
        inputActions = new PlayerInputActions();

        inputActions.ShipControll.FlyDrones.performed += ctx => droneRotateInput = ctx.ReadValue<Vector2>();
        inputActions.ShipControll.FlyDrones.canceled += ctx => droneRotateInput = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        startPos = joystick.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 stickOffset = droneRotateInput;
        // For example, input (0.5, 0) with maxDistance 2 places the joystick 1 unit to the right.
        joystick.position = transform.position + stickOffset * maxDistance;
    }
}
