/*
 * Runs the Shamash boss fight once the Boss component reports Ready, as three phases in a chain.
 * First comes free movement with the core cannon firing, then NoidMovement with both cannons
 * silent, then an aiming hold with the barrel cannon firing. Each phase ends in nested Boss
 * coroutine callbacks that advance phase, fire the animator's NextState trigger and call Behave
 * again. ArmorDestroyed clears the boss's invulnerability once every listed armour part has been
 * reported.
 */
using UnityEngine;
using Pixelnest.BulletML;

[RequireComponent(typeof(Boss))]
public class Shamash : MonoBehaviour
{
    public enum State { Idle, Combat, Dead }
    public enum Phase { FreeMovement, Arkanoid, Aiming }

    public State state;
    public Phase phase;
    public BulletSourceScript coreCannon;
    public BulletSourceScript barrelCannon;
    public TextAsset ShamashAttack_1;
    public TextAsset ShamashAttack_2;
    private Health health;
    private Boss boss;
    private Animator animator;

    public GameObject[] armorParts;

    private void Awake()
    {
        health = GetComponent<Health>();
        boss = GetComponent<Boss>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if(boss.state == Boss.States.Ready && state == State.Idle)
        {
            // Switching to Combat first means this starts the fight only once.
            state = State.Combat;
            Behave();
		}
    }

    private void Behave()
    {
        if (phase == Phase.FreeMovement)
        {
            coreCannon.xmlFile = ShamashAttack_1;
            coreCannon.ParsePattern(false);
            // Core pattern 1 keeps running through FreeMovement and the Wait(2f) after it, and is
            // stopped only when that wait reports true.
            StartCoroutine(boss.FreeMovement(12f, 1f, (ended) =>
            {
                if(ended)
                {
                    StartCoroutine(boss.Wait(2f, (wait) => 
                    {
                        if (wait)
                        {
                            coreCannon.IsEnded = true;
                            phase = phase.Next();
                            animator.SetTrigger("NextState");
                            Behave();
                        }
                    }));
                }
                    
            }));
        }
        if (phase == Phase.Arkanoid)
        {
            // Both cannons are told to end again at the start of this phase, so neither fires
            // during the movement.
            coreCannon.IsEnded = true;
            barrelCannon.IsEnded = true;
            StartCoroutine(boss.NoidMovement(10f, 1.2f, (ended) =>
            {
                if (ended)
                {
                    StartCoroutine(boss.Wait(2f, (wait) =>
                    {
                        if (wait)
                        {
                            phase = phase.Next();
                            animator.SetTrigger("NextState");
                            Behave();
                        }
                    }));
                }

            }));
        }
        if (phase == Phase.Aiming)
        {
            barrelCannon.xmlFile = ShamashAttack_2;
            barrelCannon.ParsePattern(false);
            // Barrel pattern 2 fires until Wait(8f) completes; then a silent Wait(1f) comes before
            // the next phase.
            StartCoroutine(boss.Wait(8f, (hold) =>
            {
                if(hold)
                {
                    barrelCannon.IsEnded = true;
                    StartCoroutine(boss.Wait(1f, (wait) =>
                    {
                        if (wait)
                        {
                            phase = phase.Next();
                            animator.SetTrigger("NextState");
                            Behave();
                        }
                    }));
                }
            }));
        }
    }

    public void ArmorDestroyed(GameObject armorPart)
	{
        for (int i = 0; i < armorParts.Length; i++)
		{
            if(armorParts[i] == armorPart)
			{
                // All matching entries are cleared, so a part listed twice needs only one report.
                armorParts[i] = null;
			}
		}

        foreach (GameObject part in armorParts)
        {
            if (part != null)
            {
                return;
            }
        }

        // Reached only when every entry is null, which includes an empty array on the first
        // report.
        health.SetInvulnerability(false);
    }
    
}
