/*
 * Runs two unlockable skills, shock wave and slow motion. Upgrade levels read from PrefsManager
 * decide which skill UI is shown, and a higher slow-motion level shortens its cooldown. While a
 * skill is unavailable, Update counts its cooldown up and drives its SkillUI fill, then re-enables
 * its button. Input triggers a skill only when it is available, and using it locks it again. Slow
 * motion announces its start through EventManager, and a coroutine announces its end five seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillController : MonoBehaviour
{
    [SerializeField]
    private AudioSource source;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private SkillUI shockWave;
    [SerializeField]
    private SkillUI slowMotion;

    [SerializeField]
    private float shockWaveCooldown = 60;
    [SerializeField]
    private float slowMotionCooldown = 60;

    [SerializeField]
    private GameObject slowMotionGO;
    [SerializeField]
    private GameObject shockWaveGO;

    [SerializeField]
    private GameObject skillsGO;


    private float shockWaveCooldownCurrent;
    private bool shockWaveCanUse;

    private float slowMotionCooldownCurrent;
    private bool slowMotionCanUse;

    private readonly float slowMotionEndTime = 5f;

    private int slowMotionUpLevel;
    private int shockWaveUpLevel;

    private PlayerInputActions inputActions;

    private void OnEnable()
    {
        inputActions.Enable();
    }

    private void OnDisable()
    {
        inputActions.Disable();
    }

    void Awake()
    {
        inputActions = new PlayerInputActions();
    }

    void Start()
    {
        slowMotionUpLevel = PrefsManager.HasKey("StopTime") ? PrefsManager.GetInt("StopTime") : 0;
        shockWaveUpLevel = PrefsManager.HasKey("ShockWave") ? PrefsManager.GetInt("ShockWave") : 0;


        slowMotionGO.SetActive(slowMotionUpLevel > 0);
        shockWaveGO.SetActive(shockWaveUpLevel > 0);
        skillsGO.SetActive((slowMotionUpLevel > 0) || (shockWaveUpLevel > 0));

        // Each level cuts the slow-motion cooldown by 10%; level 3 gives 60 − 18 = 42 seconds.
        slowMotionCooldown -= slowMotionCooldown * (slowMotionUpLevel * 0.1f);


        // Both skills begin locked with empty counters, so each one is first usable only after a
        // full cooldown.
        shockWaveCooldownCurrent = 0;
        slowMotionCooldownCurrent = 0;

        shockWave.ActiveButton(false);
        slowMotion.ActiveButton(false);
    }

    void Update()
    {
        // A skill at level 0 never runs its cooldown, so it never becomes usable through input.
        if (!shockWaveCanUse && shockWaveUpLevel > 0)
        {
            ShockWaveCooldown();
        }

        if (!slowMotionCanUse && slowMotionUpLevel > 0)
        {
            SlowMotionCooldown();
        }

        if (shockWaveCanUse)
        {
            if (inputActions.ShipControll.UseShockWave.triggered)
            {
                UseShockWave();
            }
        }

        if (slowMotionCanUse)
        {
            if (inputActions.ShipControll.UseStopTime.triggered)
            {
                UseSlowMotion();
            }
        }
    }

    void ShockWaveCooldown()
    {
        shockWaveCooldownCurrent += Time.deltaTime;
        // Passes the elapsed fraction and the remainder; 15 of 60 seconds gives 0.25 and 0.75.
        shockWave.UpdateUI(shockWaveCooldownCurrent / shockWaveCooldown, 1 - (shockWaveCooldownCurrent / shockWaveCooldown));

        if (shockWaveCooldownCurrent >= shockWaveCooldown)
        {
            shockWave.ActiveButton(true);
            // The counter is cleared so the next cooldown starts from zero after the skill is
            // used.
            shockWaveCooldownCurrent = 0;
            shockWaveCanUse = true;
        }
    }

    void SlowMotionCooldown()
    {
        slowMotionCooldownCurrent += Time.deltaTime;
        slowMotion.UpdateUI(slowMotionCooldownCurrent / slowMotionCooldown, 1 - (slowMotionCooldownCurrent / slowMotionCooldown));
        if (slowMotionCooldownCurrent >= slowMotionCooldown)
        {
            slowMotion.ActiveButton(true);
            slowMotionCooldownCurrent = 0;
            slowMotionCanUse = true;
        }
    }

    /// <summary>
    /// Public, and it does not check shockWaveCanUse itself, so callers other than Update bypass
    /// the cooldown.
    /// </summary>
    public void UseShockWave()
    {
        shockWaveCanUse = false;
        shockWave.ActiveButton(false);
        anim.SetTrigger("play");
        source.Play();
    }

    public void UseSlowMotion()
    {
        slowMotionCanUse = false;
        slowMotion.ActiveButton(false);
        EventManager.SlowMotionUse(true);
        StartCoroutine(ReturnMovement());
    }

    IEnumerator ReturnMovement()
    {
        // WaitForSeconds uses scaled time, so the end of slow motion is measured in game time.
        yield return new WaitForSeconds(slowMotionEndTime);
        EventManager.SlowMotionUse(false);
    }
}
