/*
 * On the Plasma_Spiral pickup event, fires two streams of pooled Fireblast shots from this object
 * at the same time. One stream turns counterclockwise and the other clockwise, with a shot every
 * 0.03 s in each.
 */
using System.Collections;
using UnityEngine;

public class Plasma_Spiral : MonoBehaviour
{
    public Pools pools;
    /// <summary>
    /// With 30 volleys spaced 0.03 s apart, each stream lasts about 0.9 s.
    /// </summary>
    private int volleys = 30;
    private float speed = 30f;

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
        if (type == Drop_Control.Drop_TYPES.Plasma_Spiral)
        {
            StartCoroutine(ShootUp());
            StartCoroutine(ShootDown());
        }
    }

    private IEnumerator ShootUp()
    {
        for (int i = 0; i < volleys; i++)
        {
            var plasmaProjectile = pools.GetObjectFromPool("Fireblast - Ammo");
            var rot = plasmaProjectile.transform.localRotation;
            // 720 / 30 gives 24 degrees a shot, so the last shot sits at 696 degrees and each
            // stream sweeps nearly two turns.
            rot.eulerAngles = new Vector3(0, 0, (720 / volleys) * i);
            plasmaProjectile.transform.position = transform.position;
            plasmaProjectile.transform.localRotation = rot;
            plasmaProjectile.SetActive(true);

            // Applies a push of size speed along the shot's rotated right axis.
            plasmaProjectile.GetComponent<Rigidbody2D>().AddForce(Quaternion.AngleAxis(rot.eulerAngles.z, Vector3.forward) * Vector3.right * speed);
            yield return new WaitForSeconds(0.03f);
        }
    }

    private IEnumerator ShootDown()
    {
        for (int i = 0; i < volleys; i++)
        {
            var plasmaProjectile = pools.GetObjectFromPool("Fireblast - Ammo");
            var rot = plasmaProjectile.transform.localRotation;
            rot.eulerAngles = new Vector3(0, 0, (720 / volleys) * i) * -1;
            plasmaProjectile.transform.position = transform.position;
            plasmaProjectile.transform.localRotation = rot;
            plasmaProjectile.SetActive(true);

            plasmaProjectile.GetComponent<Rigidbody2D>().AddForce(Quaternion.AngleAxis(rot.eulerAngles.z, Vector3.forward) * Vector3.right * speed);
            yield return new WaitForSeconds(0.03f);
        }
    }
}
