/*
 * After all updates each frame, moves the camera vertically toward the tracked ship's y, but only
 * while the ship sits outside the middle half of the view. The camera's y is kept within plus or
 * minus a limit, which Start shrinks by the distance from the camera position to its collider's
 * top.
 */
using UnityEngine;

public class Camera_Control : MonoBehaviour
{
    public Transform shipToTrack;
    private Vector3 newPos;
    private new Transform transform;
    public float camera_SPD = 2.0f;
    public float limit = 2.5f;
    private Vector3 originalCameraPosition;

    private void Start()
    {
        transform = GetComponent<Transform>();
        newPos = transform.position;
        // Example: limit 2.5 and a collider top 1 unit above the camera leave a limit of 1.5, so
        // at the upper bound the collider's top reaches 2.5.
        limit -= GetComponent<Collider2D>().bounds.max.y - newPos.y;
    }

    private void LateUpdate()
    {
        CameraTracking();
    }

    private void CameraTracking()
    {
        newPos = transform.position;
        newPos.y = shipToTrack.position.y;

        Vector3 viewportPos = Camera.main.WorldToViewportPoint(newPos);
        // Viewport y runs from 0 at the bottom to 1 at the top; while the ship is inside 0.25–0.75
        // the camera stays put.
        if (viewportPos.y > 0.75f || viewportPos.y < 0.25f)
        {
            if (newPos.y <= limit && newPos.y >= -limit)
            {
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * camera_SPD);
            }
            else if (newPos.y > limit)
            {
                newPos.y = limit;
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * camera_SPD);
            }
            else if (newPos.y < -limit)
            {
                newPos.y = -limit;
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * camera_SPD);
            }
        }
    }
}
