using UnityEngine;

public class LaserControl : MonoBehaviour
{
	public float ammo_Damage = 1f;
	
	/// <summary>
	/// Stay, not Enter, so a laser deals damage every physics step while overlapping.
	/// </summary>
	void OnTriggerStay2D(Collider2D colliderr)
    {
		if ((colliderr.tag == "Enemy" && tag == "Player_Ammo") || (colliderr.tag == "Player" && tag == "Enemy_Ammo"))
        {
			colliderr.GetComponent<Health>().TakeDamage(ammo_Damage);
		}
	}
}
