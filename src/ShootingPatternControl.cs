/*
 * Coroutine that fires a volley: each round moves the same ammo object to the shooting point,
 * turns it to this object's local rotation plus a random tilt of up to 2 degrees on z, activates
 * it and plays a sound.
 */
using System.Collections;
using UnityEngine;

public class ShootingPatternControl : MonoBehaviour
{
    private Animator animator;
    private AudioSource audioSource;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    public IEnumerator ShootBullets(GameObject ammo, Transform shootingPoint, int times, float rate)
    {
        while (times > 0)
        {
            animator.SetTrigger("Shooting");
            times--;
            ammo.transform.position = shootingPoint.transform.position;
            var quaRota = ammo.transform.rotation;
            quaRota.eulerAngles = new Vector3(0, 0, Random.Range(-2f, 2f)) + transform.localRotation.eulerAngles;
            ammo.transform.rotation = quaRota;

            ammo.SetActive(true);
            if (audioSource != null && !audioSource.loop) audioSource.Play();
            // With rate 0 every round runs in one frame; otherwise it waits after each round, so 3
            // rounds at 0.1 take 0.3 seconds.
            if (rate != 0f)
                yield return new WaitForSeconds(rate);

        }

    }
}
