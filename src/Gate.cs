/*
 * Runs the gate fight on top of Boss. Once Boss is Ready while the gate is Idle, it makes both
 * reactors vulnerable, enters Combat, starts the body turrets and begins the phase cycle. Behave
 * starts the current phase's patterns and chains Boss.Wait calls that end them, move to
 * phase.Next() and call Behave again. When both reactor objects are inactive, the shield drops for
 * ten seconds while the core turret fires. Then the reactors return with full health and scale
 * back in.
 */
using UnityEngine;
using System.Collections;
using Pixelnest.BulletML;

public class Gate : MonoBehaviour
{
	public enum Phase {TurretFire, ReactorFire, TurretFireAimed}
	public enum State {Idle, Combat, Dead};
	public Phase phase;
	public State state;

	public BulletSourceScript turretTop_1;
	public BulletSourceScript turretTop_2;
	public BulletSourceScript turretBot_1;
	public BulletSourceScript turretBot_2;
	public BulletSourceScript turretReactorTop;
	public BulletSourceScript turretReactorBot;
	public SpriteRenderer turretCoreOutline;
	public BulletSourceScript turretCore;
	public Health reactorTopHealth;
	public Health reactorBotHealth;
	public GameObject shield;

	private bool bodyTurretsActive;
	public BulletSourceScript turretBody_1;
	public BulletSourceScript turretBody_2;
	public float reactorHP;
	private Health health;
	private Boss boss;
	private Animator animator;
	private bool shieldUp = true;
	private float shieldDownTime = 10f;

	void Awake()
	{
		health = GetComponent<Health>();
		boss = GetComponent<Boss>();
		animator = GetComponent<Animator>();
	}

	private void Start()
	{
		// Read once here and used to refill both reactors each time they return.
		reactorHP = reactorBotHealth.GetHpBasedOnDifficulty();
	}

	void Update()
    {
		// Boss.Wait later switches boss.state between Running and Ready, so the Idle check is what
		// keeps this block to one run.
		if (boss.state == Boss.States.Ready && state == State.Idle)
        {
			if (reactorBotHealth.isInvulnerable && reactorTopHealth.isInvulnerable)
            {
				reactorBotHealth.isInvulnerable = false;
				reactorTopHealth.isInvulnerable = false;
			}
			state = State.Combat;
			Behave();

			if (!bodyTurretsActive)
            {
				bodyTurretsActive = true;
				turretBody_1.ParsePattern();
				turretBody_2.ParsePattern();
			}
		}

		// shieldUp keeps the timer from restarting on each frame the reactors stay inactive.
		if (!reactorTopHealth.gameObject.activeSelf && !reactorBotHealth.gameObject.activeSelf && shieldUp)
        {
			shieldUp = false;
			StartCoroutine(ShieldDownTimer());
			StartCoroutine(ChangeOpacity(1));
		}
	}

	void Behave()
    {
		if (phase == Phase.TurretFire)
        {
			turretTop_1.ParsePattern();
			turretBot_1.ParsePattern();
			// Each turret phase fires for 20 s, stops, then pauses 4 s before the next phase.
			// Neither timer counts time spent in slow motion.
			StartCoroutine(boss.Wait(20f, (hold) => {
				if (hold)
                {
					turretTop_1.IsEnded = true;
					turretBot_1.IsEnded = true;
					StartCoroutine(boss.Wait(4, (wait) => {
						if (wait)
                        {
							phase = phase.Next();
							Behave();
						}
					}));
				}
			}));
		}

		if (phase == Phase.ReactorFire)
        {
			turretReactorTop.ParsePattern();
			turretReactorBot.ParsePattern();
			StartCoroutine(boss.Wait(20f, (hold) => {
				if (hold)
                {
					turretReactorTop.IsEnded = true;
					turretReactorBot.IsEnded = true;
					StartCoroutine(boss.Wait(4f, (wait) => {
						if (wait)
                        {
							phase = phase.Next();
							Behave();
						}
					}));
				}
			}));
		}

		if (phase == Phase.TurretFireAimed)
        {
			turretTop_2.ParsePattern();
			turretBot_2.ParsePattern();
			StartCoroutine(boss.Wait(20f, (hold) => {
				if (hold)
                {
					// Aimed fire stops only after the extra 6 s, so it runs about 26 s with no
					// pause.
					StartCoroutine(boss.Wait(6, (wait) => {
						if (wait)
                        {
							turretTop_2.IsEnded = true;
							turretBot_2.IsEnded = true;
							phase = phase.Next();
							Behave();
						}
					}));
				}
			}));
		}
	}

	IEnumerator ShieldDownTimer()
    {
		// Collapsing the shield to zero scale lets Appear grow it back from nothing.
		shield.transform.localScale = new Vector3(0, 0, 1);
		shield.SetActive(false);
		turretCore.ParsePattern();
		yield return new WaitForSeconds(shieldDownTime);
		turretCore.IsEnded = true;
		// Health is refilled before the reactors are reactivated.
		reactorBotHealth.health = reactorHP;
		reactorTopHealth.health = reactorHP;
		reactorBotHealth.gameObject.SetActive(true);
		reactorTopHealth.gameObject.SetActive(true);
		shield.SetActive(true);
		shieldUp = true;
		StartCoroutine(Appear(shield.transform));
		StartCoroutine(Appear(reactorBotHealth.transform));
		StartCoroutine(Appear(reactorTopHealth.transform));
		StartCoroutine(ChangeOpacity(0));
	}

	IEnumerator Appear(Transform trans)
    {
		// Grows each axis by 0.5 a second until y lands exactly on 1, so from 0 it takes 2 s. An
		// object already at scale 1 returns at once.
		while (trans.localScale.y != 1)
        {
			trans.localScale = Vector3.MoveTowards(trans.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime / 2);
			yield return null;
		}
	}

	/// <summary>
	/// Fades the core outline in (1) while the shield is down and out (0) when it returns; a full
	/// fade takes half a second.
	/// </summary>
	IEnumerator ChangeOpacity(float value)
    {
		var newColor = turretCoreOutline.color;
		while (turretCoreOutline.color.a != value)
        {
			// Moves alpha toward value at 2 a second, stopping at it.
			newColor.a = Mathf.MoveTowards(turretCoreOutline.color.a, value, Time.deltaTime * 2f);
			turretCoreOutline.color = newColor;
			yield return null;
		}
	}
}
