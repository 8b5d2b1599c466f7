/*
 * Holds an object at orbitRadius from objectToOrbit along its current offset, easing there each
 * frame without turning around it. While enabled it listens for level finish and sets its active
 * state to the outcome, so a false outcome hides it.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
    Vector3 orbitAxis = Vector3.forward;
    float orbitRadius = 0.3f;
    float orbitRadiusCorrectionSpeed = 15f;
    float orbitRoationSpeed = 100f;
    float orbitAlignToDirectionSpeed = 5f;

    public Transform objectToOrbit;

    Vector3 orbitDesiredPosition;
    Vector3 previousPosition;
    Vector3 relativePos;

    Quaternion rotation;

    Transform thisTransform;

	void OnEnable()
	{
		LevelEvents.OnLevelFinish += DeactivateDrones;
	}

	void OnDisable()
    {
		LevelEvents.OnLevelFinish -= DeactivateDrones;
	}

	private void DeactivateDrones(bool outcome)
    {
		gameObject.SetActive(outcome);
	}

	void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        // A zero offset normalizes to zero, which pulls the object onto the centre.
        orbitDesiredPosition = (thisTransform.position - objectToOrbit.position).normalized * orbitRadius + objectToOrbit.position;
        thisTransform.position = Vector3.Slerp(thisTransform.position, orbitDesiredPosition, Time.deltaTime * orbitRadiusCorrectionSpeed);
    }
}
