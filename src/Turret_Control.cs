/*
 * Fires pooled ammo on a repeating timer while the level is in waves or boss state, and switches
 * to overdrive ammo for ten seconds after an Overdrive pickup. Level-state events start or cancel
 * the repeating Shoot call. Each Shoot starts a coroutine volley of ammoPerShot rounds spaced
 * delayPerAmmo apart, and each round takes a bullet from Pools by the current ammo's name.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ShootingPatternControl))]
[RequireComponent(typeof(ObjectPooler))]
public class Turret_Control : MonoBehaviour
{
    Animator animator;
    public Transform shootingPoint;
    Quaternion rotation;
    private AudioSource audioSource;
    public GameObject Ammo;
    public GameObject Overdrive_Ammo;
    private GameObject defaultAmmo;

    public float ammoSpeed = 5f;

    public float RoF = .5f;

    public int ammoPerShot = 1;
    public float delayPerAmmo = .1f;
    public float startDelay;
    public float angleRange;

    [SerializeField]
    private Pools pools;
    private void OnEnable()
    {
        LevelEvents.OnStateUpdate += GetLevelState;
        // Reads the current state at once, so a turret enabled mid-level starts firing without
        // waiting for the next state change.
        GetLevelState(LevelEvents.RequestLevelState());
        EventManager.OnDropPickupEvent += Pick_Up;
    }

    private void OnDisable()
    {
        LevelEvents.OnStateUpdate -= GetLevelState;
        EventManager.OnDropPickupEvent -= Pick_Up;
    }

    private void Pick_Up(Drop_Control.Drop_TYPES dropType)
    {
        if(dropType == Drop_Control.Drop_TYPES.Overdrive)
        {
            Ammo = Overdrive_Ammo;
            // Stopping by name before restarting means a second pickup resets the ten seconds
            // instead of running two timers.
            StopCoroutine("OverdriveTimer");
            StartCoroutine("OverdriveTimer");
        }
    }
    private void GetLevelState(Level.LevelStates state)
    {
        if (state == Level.LevelStates.waves || state == Level.LevelStates.boss)
        {
            // With startDelay 1 and RoF 0.5, the first volley fires after 1 second and another
            // every 0.5 seconds; the IsInvoking check keeps repeated state events from stacking
            // schedules.
            if (!IsInvoking("Shoot"))
                InvokeRepeating("Shoot", startDelay, RoF);
        }
        else if (IsInvoking("Shoot"))
            CancelInvoke("Shoot");
    }
    void Start()
    {
        // Start runs after the first OnEnable, so the ammo assigned before play is the one
        // restored when overdrive ends.
        defaultAmmo = Ammo;
        rotation = transform.localRotation;
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }
    private void Shoot() { StartCoroutine(ShootBullets(pools.GetObjectFromPool(Ammo.name), shootingPoint, ammoPerShot, delayPerAmmo)); }

    private IEnumerator ShootBullets(GameObject ammo, Transform shootingPoint, int times, float rate)
    {
        while (times > 0)
        {
            animator.SetTrigger("Shooting");
            times--;
            ammo.transform.position = shootingPoint.transform.position;
            var quaRota = ammo.transform.rotation;
            quaRota.eulerAngles = new Vector3(0, 0, Random.Range(-2f, 2f)) + transform.localRotation.eulerAngles;
            ammo.transform.rotation = quaRota;
            
            ammo.SetActive(true);
            if (audioSource != null && !audioSource.loop) audioSource.Play();
            if (rate != 0f)
                yield return new WaitForSeconds(rate);
           
            // Each round of the volley is a pooled bullet of its own.
            if (times > 0)
                ammo = pools.GetObjectFromPool(Ammo.name);
        }

    }

    private IEnumerator OverdriveTimer()
    {
        yield return new WaitForSeconds(10);
        Ammo = defaultAmmo;
        // Cancelling first leaves only one repeating Shoot schedule after the restart, and only
        // in waves or boss.
        CancelInvoke("Shoot");
        GetLevelState(LevelEvents.RequestLevelState());
    }
}
