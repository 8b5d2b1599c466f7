/*
 * Makes an armour part damageable at start and, when it is disabled with no health left, reports
 * itself to the parent Shamash.
 */
using UnityEngine;

public class ShamashArmor : MonoBehaviour
{
    private Health health;
    private Shamash shamash;

    private void Start()
    {
        health = GetComponent<Health>();
        shamash = GetComponentInParent<Shamash>();
        health.SetInvulnerability(false);
    }

    private void OnDisable()
    {
        if (health.health <= 0)
        {
            shamash.ArmorDestroyed(gameObject);
        }
    }
}
