/*
 * Shakes the main camera with noise from Util.Noise whenever a shake event arrives, using the
 * event argument as the duration. Afterwards it puts the camera back at its resting local
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PerlinShake : MonoBehaviour
{
    public float duration = 0.5f;
    public float speed = 1.0f;
    public float magnitude = 0.1f;
    private Camera cam;
    private Coroutine shake;
    private Vector3 originalCamPos;

    private void OnEnable()
    {
        EventManager.OnCameraShakeEvent += PlayShake;
    }

    private void OnDisable()
    {
        EventManager.OnCameraShakeEvent -= PlayShake;
    }

    private void Awake()
    {
        cam = Camera.main;
    }

    public void PlayShake(float arg)
    {
        duration = arg;
        // Unity's overloaded null check treats a destroyed component as null, so a destroyed
        // listener does nothing here.
        if (this != null)
        {
            // A new shake replaces the running one, and the camera still comes back to where it
            // rested before the first.
            if (shake != null)
                StopCoroutine(shake);
            else
                originalCamPos = cam.transform.localPosition;
            shake = StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        float elapsed = 0.0f;

        // A random offset makes each shake sample a different stretch of the noise.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // Full strength for the first half, then a linear fade to zero: at 75 percent complete
            // the damper is 1 - 0.5 = 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // Sets x and y outright instead of adding them to the resting position, so the shake
            // centres on the local origin; only z is kept.
            cam.transform.localPosition = new Vector3(x, y, originalCamPos.z);

            yield return null;
        }

        // Restores the exact position captured before the shake.
        cam.transform.localPosition = originalCamPos;
        shake = null;
    }
}
