/*
 * Sends its stored camera position and size through the focus event.
 */
using UnityEngine;

public class HangarFocus : MonoBehaviour
{
	public Vector3 targetPosition;
	public float targetCameraSize;
	public void StartCameraFocusEvent()
	{
		EventManager.FocusCamera(targetPosition, targetCameraSize);
	}
}
