/*
 * Resolves the hits of a shot. A trigger contact that matches its tag applies damage through the
 * target's Health, shows a pooled hit effect and retires the shot: player shots deactivate, and
 * enemy shots go through the BulletML script, which also takes enemy shots that leave the screen.
 * dealDamage is cleared on each enable, so a shot hits only once per activation.
 */
using UnityEngine;

public class Ammo : MonoBehaviour
{
	public float ammo_Speed = 1f;
    public float ammo_Damage = 1f;

    public Vector2 direction;
	

	private Animator animator;
	private Pixelnest.BulletML.BulletScript bulletScript;

	public GameObject hitEffect;

	public AudioClip[] hitSfxs;

	private Pools pools;
	private Rigidbody2D rb2d;
	private bool dealDamage;


	void Start()
	{
		dealDamage = false;
		animator = GetComponent<Animator>();
		rb2d = GetComponent<Rigidbody2D>();
		bulletScript = GetComponent<Pixelnest.BulletML.BulletScript>();
		pools = GameObject.FindGameObjectWithTag("Pools").GetComponent<Pools>();
	}

	public void DeactivateMe()
    {
		this.transform.position = new Vector2(0f, 100f);
		if (tag == "Player_Ammo")
			gameObject.SetActive(false);
	}

	void OnEnable()
    {
		dealDamage = false;
	}

	void OnDisable()
    {
		// Re-enables the collider and drops a pending DeactivateMe, so a reused shot starts clean.
		GetComponent<Collider2D>().enabled = true;
		CancelInvoke();
	}


	void OnBecameInvisible()
    {
		if (this.tag == "Enemy_Ammo")
        {
			bulletScript.RemoveBullet();
		}
        else
        {
			Invoke("DeactivateMe", 0f);
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
    {
		if (dealDamage)
			return;

		// && binds tighter than ||, so an Obstacle stops shots of either tag. An Enemy is hit only
		// by Player_Ammo, and a Player or Defender only by Enemy_Ammo.
		if (collider.tag == "Enemy" && tag == "Player_Ammo"
			|| (collider.tag == "Obstacle" || collider.tag == "Player" && tag == "Enemy_Ammo" || collider.tag == "Defender" && tag == "Enemy_Ammo"))
        {
			dealDamage = true;

			if (rb2d != null)
            {
				rb2d.velocity = Vector2.zero;
			}

			DealDamage(ammo_Damage, collider.gameObject);
		}
	}




	void DealDamage(float dmg, GameObject target)
    {
		target.GetComponent<Health>().TakeDamage(ammo_Damage);

        var fx = pools.GetObjectFromPool(hitEffect.name);
        fx.transform.position = this.transform.position;
        fx.SetActive(true);

        if (tag == "Enemy_Ammo")
        {
			bulletScript.RemoveBullet();
		}
        else if (tag == "Player_Ammo")
        {
			gameObject.SetActive(false);
		}
	}
}
