/*
 * Turns on as many orbiting defenders as the saved Defenders level. Each frame it spins every
 * defender around a shared centre while pulling the active ones back to a fixed radius. Each
 * shield-restore pickup reactivates one lost defender.
 */
using UnityEngine;

public class DefendersController : MonoBehaviour
{
    public GameObject[] defenders;

    public Transform objectToOrbit;
    private int defendersLevel;
    Vector3 orbitAxis = Vector3.forward;
    public float orbitRadius = 0.3f;
    public float orbitRadiusCorrectionSpeed = 15.0f;
    public float orbitRoationSpeed = 300.0f;
    public float orbitAlignToDirectionSpeed = 5.0f;
    Vector3 orbitDesiredPosition;

    private void OnEnable()
    {
        EventManager.OnDropPickupEvent += RestoreShield;
    }

    private void OnDisable()
    {
        EventManager.OnDropPickupEvent -= RestoreShield;
    }

    private void Start()
    {
        if (PrefsManager.HasKey("Defenders"))
        {
            defendersLevel = PrefsManager.GetInt("Defenders");

            for (int i = 0; i < defendersLevel; i++)
            {
                defenders[i].SetActive(true);
                // Each pass overwrites the orbit centre, so the parent of the last activated
                // defender becomes it.
                objectToOrbit = defenders[i].transform.parent;
            }
        }
        else
        {
            defendersLevel = 0;
        }
    }

    void RestoreShield(Drop_Control.Drop_TYPES type)
    {
        if(type == Drop_Control.Drop_TYPES.ShieldRestore && defendersLevel > 0)
        {
            // Only the first defendersLevel entries are candidates, and at most one is restored
            // per pickup: the first inactive one found.
            for (int i = 0; i < defendersLevel; i++)
            {
                if(!defenders[i].activeInHierarchy)
                {
                    defenders[i].SetActive(true);
                    return;
                }
            }
        }
    }

    void Update()
    {
        foreach (GameObject defender in defenders)
        {
            // Inactive defenders are rotated too, so a restored one comes back at its place in the
            // orbit.
            defender.transform.RotateAround(objectToOrbit.position, orbitAxis, orbitRoationSpeed * Time.deltaTime);
            orbitDesiredPosition = (defender.transform.position - objectToOrbit.position).normalized * orbitRadius + objectToOrbit.position;
            if (defender.activeInHierarchy)
            {
                // Slerp eases the defender toward the point at orbitRadius along its current
                // bearing; at 60 fps and speed 15 it closes a quarter of the gap per frame.
                defender.transform.position = Vector3.Slerp(defender.transform.position, orbitDesiredPosition, Time.deltaTime * orbitRadiusCorrectionSpeed);
            }
        }
    }
}
