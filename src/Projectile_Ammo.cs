/*
 * On each enable, launches a pooled shot with a push along its right axis sized by the Ammo
 * component's ammo_Speed.
 */
using UnityEngine;

public class Projectile_Ammo : MonoBehaviour
{
	Ammo ammo_Parameters;
	Rigidbody2D rb2d;
	
	void Awake()
    {
		ammo_Parameters = GetComponent<Ammo>();
		rb2d = GetComponent<Rigidbody2D>();
	}

	void OnEnable()
    {
		rb2d.AddForce(transform.right * ammo_Parameters.ammo_Speed);
	}
}
