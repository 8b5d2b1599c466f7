/*
 * Grows a laser beam leftward from this object while startLaser is true. It creates start and
 * middle pieces as children and lengthens the beam by 10 units per second up to 10. It raycasts
 * along the beam to cut it at the first hit on layerMask, then stretches the middle and places the
 * end piece to match. Pieces are recreated whenever they are missing, and clearing startLaser
 * destroys them and resets the length.
 */
using UnityEngine;

public class Laser_Turret_Control : MonoBehaviour
{
    /// <summary>
    /// Current beam length in world units, which restarts from 0.1 each time the laser is switched
    /// off.
    /// </summary>
    private float currentSize = 0.1f;
    private float maxLaserSize = 10f;

    public Transform shootingPoint;

    [Header("Laser pieces")]
    public GameObject laserStart;
    public GameObject laserMiddle;
    public GameObject laserEnd;

    private GameObject start;
    private GameObject middle;
    private GameObject end;

    public LayerMask layerMask;

    public bool startLaser;


    void Update()
    {
        if (startLaser) 
        {
            if (start == null)
            {
                start = Instantiate(laserStart);
                start.transform.parent = transform;
                start.transform.localPosition = Vector2.zero;

                Quaternion rot = transform.rotation;
                // Zeroing the euler angles gives an identity rotation, so the piece only inherits
                // the parent's rotation.
                rot.eulerAngles = Vector2.zero;
                start.transform.localRotation = rot;
            }
            
            if (middle == null)
            {
                middle = Instantiate(laserMiddle);
                middle.transform.parent = transform;
                middle.transform.localPosition = Vector2.zero;

                Quaternion rot = transform.rotation;
                rot.eulerAngles = Vector2.zero;
                middle.transform.localRotation = rot;
            }

            if (currentSize < maxLaserSize)
            {
                // At 60 fps this adds about 0.167 per frame, reaching 10 in roughly one second,
                // and can overshoot 10 by one frame's growth.
                currentSize += Time.deltaTime * 10;
            }

            float laserSize = currentSize;

            Vector2 rayDirection = transform.right;
            // Forcing x to −1 aims the ray to the left, which is the side the pieces are laid out
            // on.
            rayDirection.x = -1;

            RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, 
                rayDirection, laserSize, layerMask);

            if(hitInfo.collider != null)
            {
                laserSize = Vector2.Distance(hitInfo.point, transform.position);
                // Storing the hit distance makes the next frame's ray start from this length and
                // grow again, so the beam extends once the obstacle is gone.
                currentSize = laserSize;

                if(end == null)
                {
                    end = Instantiate(laserEnd);
                    end.transform.parent = transform;
                    end.transform.localPosition = hitInfo.point;
                }
            } else
            {
                if (end != null)
                {
                    Destroy(end);
                }
            }

            Vector2 startSize = start.GetComponent<Renderer>().bounds.size;
            Vector2 endSize = new Vector2();

            if (end != null) { 
                endSize = end.GetComponent<Renderer>().bounds.size; 
            }
            
            // The negative x scale mirrors the middle piece so it stretches leftward by laserSize.
            middle.transform.localScale = new Vector3(-laserSize,
                middle.transform.localScale.y, middle.transform.localScale.z);
            // Centers the middle piece at half the length; for example, length 6 puts it at x −3,
            // spanning 0 to −6.
            middle.transform.localPosition = new Vector2(laserSize / 2 * -1, 0);

            if(end != null)
            {
                // The end piece sits at the beam tip, overriding the position given when it was
                // created.
                end.transform.localPosition = new Vector2(laserSize * -1, 0);
            }
        } else
        {
            // Resetting here makes the next activation grow from 0.1 again.
            currentSize = 0.1f;
            Destroy(start);
            Destroy(middle);
            Destroy(end);
        }
    }
}
