/*
 * Tracks hit points and death for player, enemy and obstacle objects, with each case chosen by
 * tag. Start gives the player three health plus a stored armor value, and gives enemies health
 * scaled by difficulty. TakeDamage subtracts damage and flashes the sprite. When health reaches
 * zero it plays a pooled death effect, scores, raises the tag's events and disables the object. A
 * nuke pickup event kills each enabled enemy with an Enemy component and each obstacle without
 * damage. Level state updates keep the player vulnerable only in the waves and boss states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Health : MonoBehaviour {
    public bool isInvulnerable;
    /// <summary>
    /// Copied to baseHealth in Awake before Start overwrites it, so baseHealth keeps the prefab
    /// value that difficulty scaling builds on.
    /// </summary>
    public float health = 2f;
    public float baseHealth;
    public GameObject effectOnDeath;
    public string soundOnDeath;
    
    private SpriteRenderer sprite;
    
    private Pools pools;

    private int playerStartHeals = 3;
    /// <summary>
    /// Blocks a second death, for example from a nuke and a hit in the same frame; OnEnable clears
    /// it so a reused object can die again.
    /// </summary>
    private bool isDead;

    private void Awake() {
        baseHealth = health;
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Start() {
        pools = GameObject.FindGameObjectWithTag("Pools").GetComponent<Pools>();
        
        if (tag == "Player") {
            // Example: a stored Armor of 2 gives 5 health; with no key the player has 3.
            health = PrefsManager.HasKey("Armor")
                ? (PrefsManager.GetInt("Armor") + playerStartHeals)
                : playerStartHeals;
            EventManager.UpdateHealthBar(health);
        }
        if (tag == "Enemy") {
            health = GetHpBasedOnDifficulty();
        }

    }

    private void OnEnable() {
        LevelEvents.OnStateUpdate += CheckForLevelState;
        EventManager.OnDropPickupEvent += NukeEnemy;
        isDead = false;
        
        //Clear sprite
        sprite.material.SetColor("_BlinkColor", new Color(1,1,1,0));
    }

    private void OnDisable() {
        LevelEvents.OnStateUpdate -= CheckForLevelState;
        EventManager.OnDropPickupEvent -= NukeEnemy;
    }
    
    private void NukeEnemy(Drop_Control.Drop_TYPES type) {
        if (type == Drop_Control.Drop_TYPES.Nuke && !isDead) {
            
            // Enemy-tagged objects without an Enemy component survive the nuke.
            if (tag == "Enemy" && GetComponent<Enemy>()) {
                isDead = true;
                

                EventManager.BeginCameraShake(0.3f);
                
                //play dying effect if it's attached
                if (effectOnDeath != null) {
                    GameObject deathEffect = pools.GetObjectFromPool(effectOnDeath.name);
                    deathEffect.transform.position = transform.position;
                    deathEffect.SetActive(true);
                }
                
                GetComponent<Score>()?.StartScoreUpdateEvent();
                    
                //so enemies are not added when they are already disabled
                health = 0;
                // Passing true counts the kill as the player's in Level.
                EventManager.ObjectDestroyed(gameObject, true);

                PrefsManager.Kills++;
                // The counter is static and shared by every Health, so every tenth nuke kill
                // across all enemies unlocks the achievement and restarts the count.
                nukeCount++;
                if (nukeCount >= 10) {
                    GameAchievements.UnlockAchievement(AchievementName.NUKE_10);
                    nukeCount = 0;
                }
                
                
                
                gameObject.SetActive(false);
            }
            else if (tag == "Obstacle") {
                // Obstacles skip the destroyed event and the kill count, so Level's enemy tally is
                // unaffected.
                isDead = true;

                EventManager.BeginCameraShake(0.3f);
                
                //play dying effect if it's attached
                if (effectOnDeath != null) {
                    GameObject deathEffect = pools.GetObjectFromPool(effectOnDeath.name);
                    deathEffect.transform.position = transform.position;
                    deathEffect.SetActive(true);
                }
                
                GetComponent<Score>()?.StartScoreUpdateEvent();

                gameObject.SetActive(false);
            }
        }
    }


    private void CheckForLevelState(Level.LevelStates state) {
        if (tag == "Player") {
            if (state == Level.LevelStates.waves || state == Level.LevelStates.boss) {
                isInvulnerable = false;
            }
            else {
                isInvulnerable = true;
            }
        }
    }
    public static int nukeCount = 0;
    public void TakeDamage(float damage) {
        // Invulnerable or already dead objects ignore damage entirely.
        if (isInvulnerable || isDead)
            return;

        health -= damage;

        // Unity cannot start a coroutine on an inactive object, so the blink runs only while the
        // object is active.
        if (gameObject.activeInHierarchy) 
            StartCoroutine(Blink(.05f, Color.white, .5f));
        //handle player damage
        if (tag == "Player") {
            EventManager.UpdateHealthBar(health);
            
            VibrationManager.Instance.SingleVibro();
            EventManager.BeginCameraShake(0.5f);
            
        }

        //handle death
        if (health <= 0) {
            isDead = true;
            EventManager.BeginCameraShake(0.3f);
            //play dying effect if it's attached
            if (effectOnDeath != null) {
                GameObject deathEffect = pools.GetObjectFromPool(effectOnDeath.name);
                deathEffect.transform.position = transform.position;
                deathEffect.SetActive(true);
            }
            
            GetComponent<Score>()?.StartScoreUpdateEvent();

            if (tag == "Player") {
                // Player death finishes the level as a loss.
                LevelEvents.FinishLevel(false);
            }

            if (tag == "Enemy") {
                // A boss death adds a one-second vibration and raises BossDied, which Level turns
                // into a won finish.
                if (GetComponent<Boss>()) {
                    VibrationManager.Instance.VidroByTime(1f);
                    LevelEvents.BossDied();
                }
                EventManager.ObjectDestroyed(gameObject, true);
                PrefsManager.Kills++;
            }
            gameObject.SetActive(false);

            
        }
    }
    
    //blinks sprite
    private IEnumerator Blink(float blinkTime, Color blinkColor, float density) {
        // For the player a hit becomes two seconds of no collisions with a half-transparent
        // sprite, and the blink colour is set to zero alpha. Both are restored afterwards.
        if (this.tag == "Player") {
            GetComponent<Collider2D>().enabled = false;
            blinkTime = 2;
            density = 0;
            sprite.color = new Color(1,1,1, 0.5f);
        }
        
        // For other objects the blink is white at half alpha for 0.05 seconds.
        blinkColor.a = density;
        Material spriteMaterial = sprite.material;
        spriteMaterial.SetColor("_BlinkColor", blinkColor);
        blinkColor.a = blinkColor.a == 1 ? 0 : 1;
        yield return new WaitForSeconds(blinkTime);
        blinkColor.a = 0;
        spriteMaterial.SetColor("_BlinkColor", blinkColor);
        
        if (this.tag == "Player") {
            sprite.color = new Color(1,1,1, 1);
            GetComponent<Collider2D>().enabled = true;
        }

    }

    public void SetInvulnerability(bool arg) {
        isInvulnerable = arg;
    }

    private void OnBecameInvisible() {
        // Runs once no camera renders the sprite, so objects leaving the view are disabled.
        gameObject.SetActive(false);
    }
    
    public float GetHpBasedOnDifficulty() {
        // Example: base 2 at Difficulty 0.05 gives 2 + 2 × 0.5 = 3.
        return baseHealth + baseHealth * (10.0f * PrefsManager.Difficulty);
    }
}
