/*
 * Drives one enemy ship: it flies at the velocity given to InitializeShip, turns each frame to
 * match its movement, and freezes during slow motion. Each time it becomes visible it may run one
 * attack chain: a delay, then pooled build-up effects at each bullet source, then the BulletML
 * patterns until every source ends. Leaving the screen while still alive reports the ship through
 * EventManager.ObjectDestroyed with the flag false and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Pixelnest.BulletML;

[RequireComponent(typeof(Health))]
public class Enemy : MonoBehaviour
{
    public enum Types { Fighter, Frigate, Cruiser, Turret }

    public float unlockDifficulty;
    public Types type;
    public bool allowedToAttack = true;
    public bool willAttack = false;
    public bool canAttack = false;
    public GameObject buildUpEffect;
    public TextAsset[] shootingPatterns;
    private Vector2 screenTop;
    private Vector2 screenBot;
    private float yDir = 1f;
    private float gameDifficulty;
    private Pools pools;
    private Camera mainCam;
    public BulletSourceScript[] bulletSource;
    private Vector3 _origPos;
    public float rof = 2f;
    private Rigidbody2D rd2D;
    private bool stopMovement;
    private Vector2 moveDir;

    private void Awake()
    {
        mainCam = Camera.main;
        rd2D = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Reset on each enable so that a re-enabled ship does not start frozen.
        stopMovement = false;
        EventManager.OnSlowMotionUseEvent += StopMovement;
    }

    private void OnDisable()
    {
        EventManager.OnSlowMotionUseEvent -= StopMovement;
    }

    private void Start()
    {
        _origPos = transform.position;

        pools = GameObject.FindGameObjectWithTag("Pools").GetComponent<Pools>();

        screenTop = mainCam.ViewportToWorldPoint(new Vector2(1f, 1f));
        screenTop.y -= GetComponent<Collider2D>().bounds.max.y;
        screenBot = mainCam.ViewportToWorldPoint(new Vector2(0f, 0f));
        screenBot.y -= GetComponent<Collider2D>().bounds.min.y;

        try
        {
            // Pattern i goes to source i; if there are fewer patterns than sources, the exception
            // is swallowed and the later sources keep whatever pattern they already had.
            for (int i = 0; i < bulletSource.Length; i++)
            {
                bulletSource[i].xmlFile = shootingPatterns[i];
            }
        }
        catch { }
    }

    public void InitializeShip(bool willAttack, Vector2 direction)
    {
        this.willAttack = willAttack;
        // Kept so that StopMovement can restore this velocity after slow motion.
        moveDir = direction;
        rd2D.velocity = direction;
    }

    private void OnBecameInvisible()
    {
        // Only a ship with health left is reported and deactivated here.
        if(GetComponent<Health>().health > 0)
        {
            EventManager.ObjectDestroyed(gameObject, false);
            gameObject.SetActive(false);
        }
    }

    void OnBecameVisible()
    {
        canAttack = true;

        if (bulletSource != null)
        {
            // canAttack was just set above, so this gate rests on willAttack and allowedToAttack;
            // canAttack is cleared once a chain starts.
            if (canAttack && willAttack && allowedToAttack)
            {
                // The Fighter delay is rof minus rof divided by a value in 2–4: with rof 2 that is
                // 1 to 1.5 s. Cruisers wait 2 s and other types 1 s.
                if (type == Types.Fighter)
                    StartCoroutine(AttackCooldown(rof - rof / Random.Range(2f, 4f)));
                else if (type == Types.Cruiser)
                    StartCoroutine(AttackCooldown(2f));
                else
                    StartCoroutine(AttackCooldown(1f));
                canAttack = false;
            }
        }
        else
        {
            if (canAttack && willAttack && allowedToAttack)
            {
                StartCoroutine(AttackCooldown(rof - Random.Range(rof, 0f)));
                canAttack = false;
            }
        }
    }

    void Update()
    {
        if(stopMovement) return;

        // Previous minus current position points against the motion; for example, moving right
        // gives (-1, 0) and an angle of 180°, so the transform's x axis points opposite the
        // direction of travel.
        Vector3 shipMovement = _origPos - transform.position;
        if (shipMovement != Vector3.zero)
        {
            float ang = Mathf.Atan2(shipMovement.y, shipMovement.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
        }
        _origPos = transform.position;
    }

    void StopMovement(bool active)
    {
        stopMovement = active;
        // Releasing slow motion restores the velocity but not the stopped attack coroutines; only
        // becoming visible again starts a new chain.
        rd2D.velocity = active ? Vector2.zero : moveDir;
        if(active) StopAllCoroutines();
    }

    IEnumerator AttackCooldown(float timer)
    {
        yield return new WaitForSeconds(timer);
        StartCoroutine(BuildUp());
    }

    IEnumerator BuildUp()
    {
        for (int i = 0; i < bulletSource.Length; i++)
        {
            GameObject buildUp = pools.GetObjectFromPool(buildUpEffect.name);
            buildUp.transform.parent = transform;
            if (bulletSource != null) buildUp.transform.position = bulletSource[i].transform.position;
            buildUp.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(LaunchPattern());
    }

    IEnumerator LaunchPattern()
    {
        if (bulletSource != null)
        {
            foreach(BulletSourceScript source in bulletSource)            
                source.ParsePattern(false);
        }

        // Waits source by source until every pattern reports IsEnded, which ends the attack chain.
        foreach(BulletSourceScript source in bulletSource)
        {
            while (!source.IsEnded)
            {
                yield return null;
            }
        }
    }
}
