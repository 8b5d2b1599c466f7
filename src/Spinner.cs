/*
 * Runs the Spinner boss fight once the Boss component reports Ready, as three phases with both
 * cannons firing together in each. First comes a positioning move and then TopDownMovement, next a
 * FreeMovement phase, and last a hold at MoveToScreenPosition(0.5, 0.5) where each cannon gets its
 * own pattern. Every phase ends in nested Boss coroutine callbacks that stop the cannons, advance
 * phase and call Behave again.
 */
using UnityEngine;
using Pixelnest.BulletML;

[RequireComponent(typeof(Boss))]
public class Spinner : MonoBehaviour
{
    public enum State { Idle, Combat, Dead }
    public enum Phase { TopDown, FreeMovement, HoldCenter }

    public State state;
    public Phase phase;
    public BulletSourceScript cannonTop;
    public BulletSourceScript cannonBot;
    public TextAsset spinnerAttack_1;
    public TextAsset spinnerTopDown;
    public TextAsset spinnerFreeMovementTop;
    public TextAsset spinnerFreeMovementBot;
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
            // Setting Combat first means the fight is started only once.
            state = State.Combat;
            Behave();
		}
    }

    private void Behave()
    {
        if ( phase == Phase.TopDown)
        {
            // The first move must report ended before either cannon fires.
            StartCoroutine(boss.MoveToScreenPosition(0.8f, 0.8f, 4f, (ended) =>
            {
                if(ended)
                {
                    // Both cannons share spinnerAttack_1 here and keep firing for the whole
                    // TopDownMovement.
                    cannonTop.xmlFile = spinnerAttack_1;
                    cannonTop.ParsePattern(false);
                    cannonBot.xmlFile = spinnerAttack_1;
                    cannonBot.ParsePattern(false);
                    StartCoroutine(boss.TopDownMovement(10f, 1f, (attack) =>
                        {
                            if (attack)
                            {
                                // The cannons stop when the movement reports true, before the
                                // Wait(2f) pause.
                                cannonTop.IsEnded = true;
                                cannonBot.IsEnded = true;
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
            }));
        }
        if ( phase == Phase.FreeMovement)
        {
            // This phase starts both cannons on spinnerTopDown immediately, without a positioning
            // move.
            cannonTop.xmlFile = spinnerTopDown;
            cannonTop.ParsePattern(false);
            cannonBot.xmlFile = spinnerTopDown;
            cannonBot.ParsePattern(false);
            StartCoroutine(boss.FreeMovement(10f, 0.5f, (ended) =>
            {
                if (ended)
                {
                    cannonTop.IsEnded = true;
                    cannonBot.IsEnded = true;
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
        if (phase == Phase.HoldCenter)
        {
            StartCoroutine(boss.MoveToScreenPosition(0.5f, 0.5f, 4f, (ended) =>
            {
                if (ended)
                {
                    // The top and bottom cannons get separate patterns only in this phase.
                    cannonTop.xmlFile = spinnerFreeMovementTop;
                    cannonTop.ParsePattern(false);
                    cannonBot.xmlFile = spinnerFreeMovementBot;
                    cannonBot.ParsePattern(false);
                    // Wait(10f) and Wait(4f) run back to back with both patterns firing, and the
                    // cannons stop only after the second wait.
                    StartCoroutine(boss.Wait(10f, (hold) =>
                    {
                        if (hold)
                        {
                            StartCoroutine(boss.Wait(4f, (wait) =>
                            {
                                if (wait)
                                {
                                    cannonTop.IsEnded = true;
                                    cannonBot.IsEnded = true;
                                    // Advancing the phase and re-entering Behave here is the only
                                    // way the fight moves on from this phase.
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
