/*
 * Offers one public call, DestroyMe, that deactivates the object instead of destroying it.
 */
using UnityEngine;

public class Ammo_Life_Control : MonoBehaviour
{
    public void DestroyMe()
    {
        gameObject.SetActive(false);
    }


}
