/*
 * Activates the first N drones at start, where N is the saved Drones count; with no saved key,
 * none are enabled.
 */
using UnityEngine;

public class DronesController : MonoBehaviour
{
    public GameObject[] drones;
    void Start()
    {
        if (PrefsManager.HasKey("Drones"))
        {
            for (int i = 0; i < PrefsManager.GetInt("Drones"); i++)
            {
                drones[i].SetActive(true);
            }
        }
    }
}
