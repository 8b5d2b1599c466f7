/*
 * Answers the Fireblast pickup event by firing a ring of pooled shots from this object's position
 * in a single frame.
 */
using System.Collections;
using UnityEngine;

public class Fireblast : MonoBehaviour
{
	public Pools pools;
    private int volleys = 20;
    private float speed = 20f;

	private void OnEnable()
    {
		EventManager.OnDropPickupEvent += LaunchSpiral;
	}

	private void OnDisable()
    {
		EventManager.OnDropPickupEvent -= LaunchSpiral;
	}

	private void LaunchSpiral(Drop_Control.Drop_TYPES type)
    {
		if (type == Drop_Control.Drop_TYPES.Fireblast)
        {
			StartCoroutine(Blast());
		}
	}

	private IEnumerator Blast()
    {
        for (int i = 0; i < volleys; i++)
        {
            var fireblast = pools.GetObjectFromPool("Fireblast - Ammo");
            var rot = fireblast.transform.localRotation;
            // 720 / volleys is integer division, so with 20 volleys each shot is 36 degrees past
            // the last. The 20 shots wrap the circle twice, two to each direction.
            rot.eulerAngles = new Vector3(0, 0, (720 / volleys) * i);
            fireblast.transform.position = transform.position;
            fireblast.transform.localRotation = rot;
            fireblast.SetActive(true);

            // Pushes each shot along its own rotated right axis.
            fireblast.GetComponent<Rigidbody2D>().AddForce(Quaternion.AngleAxis(rot.eulerAngles.z, Vector3.forward) * Vector3.right * speed);
        }

        yield return null;
    }
}
