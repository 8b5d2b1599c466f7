/*
 * Keeps an object circling its parent. Each frame it turns around the parent about the z axis at
 * orbitRoationSpeed degrees a second, then eases its distance back toward orbitRadius. Start takes
 * the parent as the centre, replacing any objectToOrbit set in the inspector.
 */
using UnityEngine;

public class Defender : MonoBehaviour
{
	Vector3 orbitAxis = Vector3.forward;
    public float orbitRadius = 0.3f;
    public float orbitRadiusCorrectionSpeed = 15f;
    public float orbitRoationSpeed = 300f;
    public float orbitAlignToDirectionSpeed = 5f;
    
    public Transform objectToOrbit;

    Vector3 orbitDesiredPosition;
    Vector3 previousPosition;
    Vector3 relativePos;

    Quaternion rotation;

    Transform thisTransform;


    void Start()
    {
        objectToOrbit = transform.parent;

        thisTransform = transform;
    }

    void Update()
    {
        
        thisTransform.RotateAround(objectToOrbit.position, orbitAxis, orbitRoationSpeed * Time.deltaTime);

        orbitDesiredPosition = (thisTransform.position - objectToOrbit.position).normalized * orbitRadius + objectToOrbit.position;

        thisTransform.position = Vector3.Slerp(thisTransform.position, orbitDesiredPosition, Time.deltaTime * orbitRadiusCorrectionSpeed);
    }
}
