/*
 * Glides the camera's position and orthographic size toward the targets sent by the camera-focus
 * event. Any glide in progress is halted when a ship launch is announced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HangarCamera : MonoBehaviour
{
    private void OnEnable()
    {
        EventManager.OnCameraFocus += CameraFocus;
        MenuEvents.LaunchShipEvent += LaunchShip;
    }

    private void OnDisable()
    {
        EventManager.OnCameraFocus -= CameraFocus;
        MenuEvents.LaunchShipEvent -= LaunchShip;
    }


    private void LaunchShip()
    {
        StopAllCoroutines();
    }

    void CameraFocus(Vector3 targetPosition, float targetCameraSize)
    {
        // Stopping first keeps a new focus from fighting one that is still in progress.
        StopAllCoroutines();
        StartCoroutine(Move(targetPosition));
        StartCoroutine(Zoom(targetCameraSize));
    }

    IEnumerator Move(Vector3 targetPosition)
    {
        while(transform.position != targetPosition)
        {
            // Each frame covers 3 × deltaTime of the remaining gap, about 5 percent at 60 fps, so
            // the motion slows as it nears the target; the loop ends only on exact equality.
            transform.position = Vector3.Lerp(transform.position, targetPosition, 1f * Time.deltaTime * 3f);
            yield return null;
        }
    }

    IEnumerator Zoom(float targetCameraSize)
    {
        Camera cmr = GetComponent<Camera>();
        while (cmr.orthographicSize !=  targetCameraSize)
        {
            cmr.orthographicSize = Mathf.Lerp(cmr.orthographicSize, targetCameraSize, 1f * Time.deltaTime * 3f);
            yield return null;
        }
    }
}
