/*
 * Moves the player ship each physics step from the FlyShip input action, clamped to a rectangle of
 * x −4..4 and y −2.3..2.3. For any control scheme other than "PC", the stick vector is treated as
 * an offset from the ship. For "PC", it is treated as a screen point that the ship eases toward.
 * Input callbacks set up in Awake write movementInput, and FixedUpdate reads it. The level
 * reference and control type arrive through LevelEvents and EventManager subscriptions. Trigger
 * contacts tagged Enemy or Obstacle cost Health one point.
 */
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.EventSystems;
using UnityEngine;

public class Controls : MonoBehaviour
{
    private float player_Speed = 10.0f;

    public enum Type
    {
        Absolute,
        Relative
    }

    private Level level;
    private Vector3 startingPos;
    private Vector3 previousPos;
    private Animator animator;
    private Camera cam;
    private Health health;

    private Vector3 screen;

    public PlayerInput playerInput;
    private EventSystem currentEvSys;

    private PlayerInputActions inputActions;
    private Vector2 movementInput;

    public Type controlType;

    private void OnEnable()
    {
        LevelEvents.OnNewLevelCreate += GetLevel;
        EventManager.OnControlsChange += ChangeControls;
        controlType = PrefsManager.Control;

        // inputActions is created in Awake, which Unity runs before OnEnable, so it exists by the
        // time it is enabled here.
        inputActions.Enable();
    }

    private void OnDisable()
    {
        LevelEvents.OnNewLevelCreate -= GetLevel;
        EventManager.OnControlsChange -= ChangeControls;
        inputActions.Disable();
    }

    private void ChangeControls(Type newType)
    {
        controlType = newType;
    }

    private void GetLevel (Level level)
    {
        this.level = level;
    }

    void Awake()
    {
        inputActions = new PlayerInputActions();

        // A released stick is canceled, which stops the ship.
        inputActions.ShipControll.FlyShip.performed += ctx => movementInput = ctx.ReadValue<Vector2>();
        inputActions.ShipControll.FlyShip.canceled += ctx => movementInput = Vector2.zero;

        this.startingPos = Vector3.zero;
        this.previousPos = Vector3.zero;
        animator = GetComponent<Animator>();
        health = GetComponent<Health>();

        cam = Camera.main;
        currentEvSys = EventSystem.current;
    }

    void FixedUpdate()
    {        
        // The ship can't be controlled while it is spawning or while the level is starting;
        // control is given once it has appeared on the screen
        if (level != null)
        {
            if (level.State != Level.LevelStates.spawn && level.State != Level.LevelStates.start)
            {
                Movement_Control();
            }
        }
        else if (level == null)
        {
            // Until a level has been received, movement is never gated.
            Movement_Control();
        }

        // Speed is vertical velocity from the change in position since the last step; for example,
        // rising 0.2 units in a 0.02 s step gives 10.
        animator.SetFloat("Speed", (transform.position.y - previousPos.y) / Time.deltaTime);
        previousPos = transform.position;
    }

    // В данной функции мы реализуем управление для ПК, и для мобильного устройства. Управление реализует с привязкой к системе ввода New unity input system
    void Movement_Control ()
    {
        if (playerInput.currentControlScheme != "PC")
        {
            Cursor.visible = false;
            Vector3 movement = movementInput;
            Debug.Log(movementInput);

            // Target is the current position plus the stick vector; for example, at (3.5, 0) with
            // input (1, 0) the target is (4.5, 0), which is clamped to (4, 0).
            Vector2 movePosition = transform.position + movement;

            movePosition.Set(Mathf.Clamp(movePosition.x, -4f, 4f), 
                Mathf.Clamp(movePosition.y, -2.3f, 2.3f));

            // The ship moves at most half of player_Speed, 5 units per second, toward the clamped
            // target.
            transform.position = Vector2.MoveTowards(transform.position, movePosition, Time.deltaTime * (player_Speed / 2));

        } else
        {
            Cursor.visible = true;

            // A zero value after release would convert to the screen's corner, so the ship simply
            // stays where it is.
            if (movementInput == Vector2.zero)
            {
                return;
            }
            // Here the input value is read as a pixel position on screen and converted to world
            // space.
            screen = cam.ScreenToWorldPoint(movementInput);

            screen.x = Mathf.Clamp(screen.x, -4f, 4f);
            screen.y = Mathf.Clamp(screen.y, -2.3f, 2.3f);

            // Lerp closes a fraction of the remaining gap each step; with a 0.02 s step, 0.02 × 10
            // = 0.2, so 20% of the gap.
            transform.position = Vector2.Lerp(transform.position, screen, Time.deltaTime * player_Speed);
        }
    }
    
    /// <summary>
    /// Either tag costs one health point per trigger entry.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy")
        {
            health.TakeDamage (1.0f);
        }

        if (collider.tag == "Obstacle")
        {
            health.TakeDamage(1);
        }
    }
}
