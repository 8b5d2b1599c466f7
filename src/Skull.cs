/*
 * Runs the Skull boss fight once the Boss component reports Ready, as three phases in a chain.
 * First it holds at the MoveToScreenPosition(0.8, 0.8) point firing the eye cannon. Next it moves
 * freely firing the head cannon, and last it holds at (0.8, 0.2) with the mouth open for the jaw
 * cannon. Each phase ends in nested Boss coroutine callbacks that stop its cannon, advance phase
 * and call Behave again; the animator is used only to open and close the mouth.
 */
using UnityEngine;
using Pixelnest.BulletML;

[RequireComponent(typeof(Boss))]
public class Skull : MonoBehaviour
{
    public enum State { Idle, Combat, Dead }
    public enum Phase { HoldTop, FreeMovement, HoldBot }

    public State state;
    public Phase phase;
    public BulletSourceScript eyeCannon;
    public BulletSourceScript headCannon;
    public BulletSourceScript jawCannon;
    public TextAsset skullAttack_1;
    public TextAsset skullAttack_2;
    public TextAsset skullAttack_3;
    private Health health;
    private Boss boss;
    private Animator animator;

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
            // Switching state first keeps Update from restarting the fight on later frames.
            state = State.Combat;
            Behave();
		}
    }

    private void Behave()
    {
        if (phase == Phase.HoldTop)
        {
            // The eye pattern starts only after this move reports ended.
            StartCoroutine(boss.MoveToScreenPosition(0.8f, 0.8f, 4f, (ended) =>
            {
                if (ended)
                {
                    eyeCannon.xmlFile = skullAttack_1;
                    eyeCannon.ParsePattern(false);
                    // Wait(10f) and then Wait(4f) run back to back, with the eye pattern firing
                    // across both before it is stopped.
                    StartCoroutine(boss.Wait(10f, (hold) =>
                    {
                        if(hold)
                        {
                            StartCoroutine(boss.Wait(4f, (wait) =>
                            {
                                if (wait)
                                {
                                    eyeCannon.IsEnded = true;
                                    phase = phase.Next();
                                    Behave();
                                }
                            }));
                        }
                    }));
                }
            }));
        }
        if (phase == Phase.FreeMovement)
        {
            headCannon.xmlFile = skullAttack_2;
            // Unlike the other two phases, the head pattern starts at once, without first moving
            // into place.
            headCannon.ParsePattern(false);
            StartCoroutine(boss.FreeMovement(10f, 2f, (ended) =>
            {
                if (ended)
                {
                    // The head cannon stops as soon as the movement ends, before the Wait(2f)
                    // pause.
                    headCannon.IsEnded = true;
                    StartCoroutine(boss.Wait(2f, (wait) =>
                    {
                        if (wait)
                        {
                            phase = phase.Next();
                            Behave();
                        }
                    }));
                }
            }));
        }
        if (phase == Phase.HoldBot)
        {
            StartCoroutine(boss.MoveToScreenPosition(0.8f, 0.2f, 4f, (ended) =>
            {
                if (ended)
                {
                    // OpenMouth is triggered before the jaw fires, and CloseMouth only after the
                    // Wait(1f) that follows it, so the mouth stays open while the pattern runs.
                    animator.SetTrigger("OpenMouth");
                    jawCannon.xmlFile = skullAttack_3;
                    jawCannon.ParsePattern(false);
                    StartCoroutine(boss.Wait(8f, (hold) =>
                    {
                        if (hold)
                        {
                            jawCannon.IsEnded = true;
                            StartCoroutine(boss.Wait(1f, (wait) =>
                            {
                                if (wait)
                                {
                                    animator.SetTrigger("CloseMouth");
                                    phase = phase.Next();
                                    Behave();
                                }
                            }));
                        }
                    }));
                }
            }));
        }
    }
}
