/*
 * Handles a collectible coin. SetPos glides it to a spawn point, after which a small constant
 * force drifts it left. Touching the player counts it once, raises the coin totals, plays a sound
 * and sets it flying to that player. On arrival, or on leaving the screen, Reset parks it at y
 * 100, clears its flags and deactivates it. DroppedFromBoss skips the glide and sends it straight
 * to the given ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{

    public GameObject player;
    private Vector3 spawnPosition;
	public bool spinBonus = true;
    private bool spawned;
    private bool counted;
    private AudioSource source;

    public void SetPos(Vector3 spawnPosition)
    {
        StartCoroutine(GoToSpawn(spawnPosition));
    }

	void Awake()
    {
        source = GetComponent<AudioSource>();
    }

	IEnumerator GoToSpawn(Vector3 spawnPosition)
    {
		// The glide stops once a player is assigned, the point is reached or the coin is already
		// spawned; spawned is then set in every case.
		while (player == null && transform.position != spawnPosition && !spawned)
        {
			transform.position = Vector3.MoveTowards(transform.position, spawnPosition, Time.deltaTime * 2f);
			yield return null;
		}

		spawned = true;
	}

	// Update is called once per frame
	void Update()
    {
		if(spawned)
        {
			if( player != null && transform.position != player.transform.position)
				{
				// Clears physics velocity so the 10 units a second of MoveTowards carries it to
				// the ship.
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				transform.position = Vector3.MoveTowards(transform.position, player.transform.position, Time.deltaTime * 10f);
			}
			if (player != null && this.transform.position == player.transform.position)
				{
				Reset();
				return;
			}		
			GetComponent<Rigidbody2D>().AddForce(-Vector3.right / 2f);
		}
	}

	private void Reset()
    {
		this.transform.position = new Vector3(0, 100f, 0);
		player = null;
		spawned = false;
		counted = false;
		gameObject.SetActive(false);
	}

	private void OnBecameInvisible()
    {
		Reset();
	}

	public void DroppedFromBoss(GameObject player)
    {
		spawned = true;
		this.player = player;
	}

	private void OnTriggerEnter2D(Collider2D collider)
    {
		// Each coin counts once, on its first touch of the player: a boss coin's comes when it
		// reaches the ship it flies to.
		if (collider.tag == "Player" && !counted)
        {
			counted = true;
            LevelEvents.PickUpCoin(1);
            PrefsManager.Coins++;
            PrefsManager.TotalCoins++;
			player = collider.gameObject;
			source.Play();
		}
	}
}
