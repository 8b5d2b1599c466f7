/*
 * Turns on the first mainGunLevel + 1 blaster objects, or only the first blaster when no level is
 * saved.
 */
using UnityEngine;

public class BlastersController : MonoBehaviour
{
    public GameObject[] blasters;

    private void Start()
    {
        if (PrefsManager.HasKey("MainGun"))
        {
            var mainGunLevel = PrefsManager.GetInt("MainGun");

            // A saved level of 2 turns on indices 0, 1 and 2.
            for (var i = 0; i < mainGunLevel + 1; i++) blasters[i].SetActive(true);
        }
        else
        {
            blasters[0].SetActive(true);
        }
    }
}
