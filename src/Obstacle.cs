/*
 * Controls an obstacle's physics motion and spin. Init pushes it once with a force. Slow motion
 * saves and zeroes its velocity and stops the spin, then restores both. It is deactivated when no
 * camera sees it and destroyed when it leaves the trigger tagged LevelArea.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Obstacle : MonoBehaviour
{
    public bool indestructible;

    public bool rotation;
    public float rotationSpeed = 1;

    private Rigidbody2D rb2d;

    private Vector2 velocity;

    private void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        EventManager.OnSlowMotionUseEvent += StopMotion;
    }

    private void OnDisable()
    {
        EventManager.OnSlowMotionUseEvent -= StopMotion;
    }

    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }

    private void StopMotion(bool motion)
    {
        // On pause the current velocity is stored before it is zeroed. On resume the stored value
        // is written back, so a pause without a matching resume leaves the obstacle still.
        velocity = motion ? rb2d.velocity : velocity;
        rb2d.velocity = motion ? Vector2.zero : velocity;
        // This overrides the inspector rotation flag, so after a resume every obstacle spins.
        rotation = !motion;
    }

    public void Init(Vector2 dir)
    {
        // AddForce uses the default force mode, so dir is a force applied for one physics step,
        // not a velocity.
        rb2d.AddForce(dir);
    }

    private void Update()
    {
        if (rotation)
            transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "LevelArea") Destroy(gameObject);
    }
}
