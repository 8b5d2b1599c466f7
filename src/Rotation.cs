using UnityEngine;

public class Rotation : MonoBehaviour
{

	// Update is called once per frame
	void Update()
    {
		// One full turn per second, independent of frame rate.
		transform.Rotate(Vector3.forward, 360 * Time.deltaTime);
	}
}
