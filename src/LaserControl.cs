/*
 * Applies ammo_Damage through Health on every physics step that a player laser overlaps an Enemy,
 * or an enemy laser overlaps the Player.
 */
using UnityEngine;

public class LaserControl : MonoBehaviour
{
	public float ammo_Damage = 1f;
	
	void OnTriggerStay2D(Collider2D collider)
    {
		if ((collider.tag == "Enemy" && tag == "Player_Ammo") || (collider.tag == "Player" && tag == "Enemy_Ammo"))
        {
			collider.GetComponent<Health>().TakeDamage(ammo_Damage);
		}
	}
}
