/*
 * Rotates the object about its z axis at 50 degrees per second, pausing while the slow-motion
 * event has set stopMotion.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
    private bool stopMotion;

    private void OnEnable() {
        stopMotion = false;
        EventManager.OnSlowMotionUseEvent += StopMotion;
    }
    
    private void OnDisable() {
        EventManager.OnSlowMotionUseEvent -= StopMotion;
    }

    private void StopMotion(bool motion) {
        stopMotion = motion;
    }
    private void Update() {
        if (stopMotion) {
            return;
        }
        
        transform.Rotate(Vector3.forward * Time.deltaTime * 50);
    }
}
