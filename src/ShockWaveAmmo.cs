/*
 * Deals one blow to each Enemy or Obstacle entering its trigger. Damage is 50 plus 10 per stored
 * ShockWave level, read once in Awake; level 3 gives 80.
 */
using UnityEngine;

public class ShockWaveAmmo : MonoBehaviour
{
    public float ammo_Damage = 50f;

    private void Awake()
    {
        if (PrefsManager.HasKey("ShockWave"))
        {
            ammo_Damage += PrefsManager.GetInt("ShockWave") * 10;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy" || collider.tag == "Obstacle")
        {
            collider.GetComponent<Health>().TakeDamage(ammo_Damage);
        }
    }
}
