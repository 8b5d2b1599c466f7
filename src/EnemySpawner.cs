/*
 * Spawns enemy waves and the level boss in response to level events. EnemySpawner stores the Level
 * it is handed and reacts to state updates. Entering the waves state starts up to three
 * self-restarting coroutines, one per ship class. Each one waits, takes a wave off the Level,
 * picks a pattern prefab and an unlocked ship, and runs that pattern's CreatePattern on the
 * spawner itself. EnemyPattern places one ship per anchor point just beyond the right edge of the
 * view and reports each spawn. Both classes hold back while the slow-motion event has set their
 * stopMotion flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BulletMLLib;

public class EnemyPattern : MonoBehaviour {
    /// <summary>
    /// Seconds between consecutive ships of one pattern; the wait also follows the last ship.
    /// </summary>
    public float spawnDelay;
    /// <summary>
    /// Offsets from the pattern's start position, one ship per entry, spawned in array order.
    /// </summary>
    public Vector2[] anchorPoints;
    
    /// <summary>
    /// Set through the slow-motion event; while true, the next ship of the pattern is held back.
    /// </summary>
    private bool stopMotion;
    private Camera main;
    
    private void SetMainCamera() {
        stopMotion = false;
        main = Camera.main;
    }
    
    private void StopMove(bool stop) {
        stopMotion = stop;
    }
    
    /// <summary>
    /// Coroutine started by EnemySpawner, so the spawner's StopAllCoroutines also ends a pattern
    /// partway through. Example: viewport x 1.1 is a tenth of the view width past the right edge,
    /// and y is replaced by this object's own y, so anchor (0, 1) places a ship one unit above the
    /// pattern. A speedModifier of 3 becomes a velocity of (-3, 0).
    /// </summary>
    public IEnumerator CreatePattern(GameObject prefab, float speedModifier) {
        if (main == null) {
            // Taken off first, so a prefab reused in a new scene holds one subscription.
            EventManager.OnSlowMotionUseEvent -= StopMove;
            EventManager.OnSlowMotionUseEvent += StopMove;
            SetMainCamera();
        }

        Vector2 startPosition = main.ViewportToWorldPoint(new Vector3(1.1f, 0,0));
        startPosition.y = this.transform.position.y;
        // Never changed in this loop, so every ship of a pattern is initialized as attacking.
        bool willAttack = true;
        for (int i = 0; i < anchorPoints.Length; i++) {
            // Checked before each ship, so a pause delays the next ship but leaves ships already
            // placed alone.
            while (stopMotion) {
                yield return null;
            }
            Instantiate(prefab, startPosition + anchorPoints[i], this.transform.rotation).GetComponent<Enemy>().InitializeShip(willAttack, -Vector2.right * speedModifier);
            // Level counts this in enemiesSpawned, and wave completion waits until as many enemies
            // are destroyed.
            LevelEvents.SpawnEnemy();
            
            yield return new WaitForSeconds(spawnDelay);
        }
    }

}

public class EnemySpawner : MonoBehaviour {
    private Level level;
    
    /// <summary>
    /// Read once in Start and compared against each ship's unlockDifficulty.
    /// </summary>
    private float gameDifficulty;
    public GameObject[] fighters;
    private string lastFrigatesPattern;
    public GameObject[] fighterPatterns;
    
    public GameObject[] frigates;
    private string lastFightersPattern;
    public GameObject[] frigatePatterns;
    public GameObject[] cruisers;
    private string lastCruisersPattern;
    public GameObject[] cruisersPatterns;
    public GameObject[] bosses;
    /// <summary>
    /// Static, so it outlives this spawner; true means currentLevelBoss is already chosen. Set
    /// after a boss spawns and cleared by LevelManager only on a won level.
    /// </summary>
    public static bool spawnBoss;
    private static GameObject currentLevelBoss;

    private bool stopMotion;
    private Camera main;


    private void OnEnable() {
        stopMotion = false;
        LevelEvents.OnNewLevelCreate += GetLevel;
        LevelEvents.OnStateUpdate += StartSpawning;
        EventManager.OnSlowMotionUseEvent += StopMotion;
    }
    
    private void OnDisable() {
        LevelEvents.OnNewLevelCreate -= GetLevel;
        LevelEvents.OnStateUpdate -= StartSpawning;
        EventManager.OnSlowMotionUseEvent -= StopMotion;
    }

    private void StopMotion(bool motion) {
        stopMotion = motion;
    }

    private void GetLevel(Level level) {
        this.level = level;
    }

    private void Start() {
        gameDifficulty = GameManager.GameDifficulty();
        main = Camera.main;
    }
    
    /// <summary>
    /// A ship class with no unlocked ship gets no coroutine at all, so it never spawns this level.
    /// The boss and other states stop every coroutine started here, pattern coroutines included.
    /// </summary>
    private void StartSpawning(Level.LevelStates state) {
        if (state == Level.LevelStates.waves) {
            if (GetRandomUnlockedShipOfType(fighters) != null)
                StartCoroutine(FighterSpawner());
            
            if (GetRandomUnlockedShipOfType(frigates) != null)
                StartCoroutine(FrigateSpawner());
            
            if (GetRandomUnlockedShipOfType(cruisers) != null)
                StartCoroutine(CruiserSpawner());
        }
        else if (state == Level.LevelStates.boss) {
            StopAllCoroutines();
            StartCoroutine(BossSpawn());
        }
        else {
            StopAllCoroutines();
        }
    }
    
    private IEnumerator FighterSpawner() {
        // Example: Difficulty 0.5 gives a 1.5 second wait between fighter patterns.
        yield return new WaitForSeconds(2 - PrefsManager.Difficulty);
        
        while (stopMotion) {
            yield return null;
        }
        // Each pattern of any class consumes one wave, so all three spawners draw on the same
        // count.
        level.RemoveWave();

        // The integer Random.Range excludes its upper bound, so the speed is 2 or 3.
        StartCoroutine(GetRandomPatternFrom(fighterPatterns , Enemy.Types.Fighter).CreatePattern(GetRandomUnlockedShipOfType(fighters), Random.Range(2 , 4)));

        // Each pass starts a fresh copy of itself instead of looping, and stops once no waves
        // remain.
        if (level.GetLevelCount() > 0) {
            StartCoroutine(FighterSpawner());
        }
    }
    
    private IEnumerator FrigateSpawner() {
        // Integer range 100 to 149 divided by ten gives 10.0 to 14.9 seconds in 0.1 steps.
        yield return new WaitForSeconds(Random.Range(100, 150) / 10.0f);
        
        while (stopMotion) {
            yield return null;
        }
        level.RemoveWave();
            
        // Speed 5 to 9 divided by ten, so 0.5 to 0.9.
        StartCoroutine(GetRandomPatternFrom(frigatePatterns , Enemy.Types.Frigate).CreatePattern(GetRandomUnlockedShipOfType(frigates), Random.Range(5, 10) / 10.0f));

        // Frigates stop once two or fewer waves remain, leaving those last waves to the other
        // spawners.
        if (level.GetLevelCount() > 2) {
                
            StartCoroutine(FrigateSpawner());
        }
    }
    
    private IEnumerator CruiserSpawner() {
        yield return new WaitForSeconds(Random.Range(100, 150) / 10.0f);
        
        while (stopMotion) {
            yield return null;
        }
        level.RemoveWave();
            
        StartCoroutine(GetRandomPatternFrom(cruisersPatterns, Enemy.Types.Cruiser).CreatePattern(GetRandomUnlockedShipOfType(cruisers), Random.Range(5, 10) / 10.0f));
        
        if (level.GetLevelCount() > 2)
            StartCoroutine(CruiserSpawner());

    }
    
    private IEnumerator BossSpawn() {
        // While spawnBoss is true the stored boss is reused, so later boss states bring the same
        // prefab until a won level clears the flag.
        currentLevelBoss = spawnBoss ? currentLevelBoss : GetLevelBoss();
        while (stopMotion) {
            yield return null;
        }
        
        // Viewport (1.5, 0.5) is half a view width beyond the right edge, at mid height.
        Instantiate(currentLevelBoss, main.ViewportToWorldPoint(new Vector2(1.5f, 0.5f)), transform.rotation);

        spawnBoss = true;
        LevelEvents.SpawnEnemy();
    }
    
    /// <summary>
    /// Returns the first boss whose unlockDifficulty exactly equals the saved difficulty, otherwise
    /// a random boss below it. Example: bosses at 0, 0.1 and 0.3 with difficulty 0.2 give a random
    /// one of the first two, while difficulty 0.1 returns the 0.1 boss directly. The local variable
    /// shadows the cached field and uses PrefsManager.Difficulty.
    /// </summary>
    private GameObject GetLevelBoss() {
        var gameDifficulty = PrefsManager.Difficulty;

        var suitableBosses = new List<GameObject>();
        foreach (var boss in bosses) {
            float enemyDifficulty = boss.GetComponent<Boss>().unlockDifficulty;
            
            if (enemyDifficulty == gameDifficulty)
                return boss;

            if (enemyDifficulty < gameDifficulty)
                suitableBosses.Add(boss);
        }
        // Below every boss's unlock difficulty the one unlocked first comes.
        if (suitableBosses.Count == 0)
            return bosses.OrderBy(boss => boss.GetComponent<Boss>().unlockDifficulty).First();
        return suitableBosses[Random.Range(0, suitableBosses.Count)];
    }
    
    private GameObject[] GetUnlockedShipsOfType(GameObject[] enemies) {
        var unlockedEnemies = new List<GameObject>();

        foreach (var enemy in enemies) {
            if (enemy.GetComponent<Enemy>().unlockDifficulty >= gameDifficulty)
                unlockedEnemies.Add(enemy);
        }

        return unlockedEnemies.ToArray();
    }

    /// <summary>
    /// Keeps ships whose unlockDifficulty is at or below the cached difficulty and picks one at
    /// random; returns null when none qualify, which StartSpawning uses to skip a class.
    /// </summary>
    private GameObject GetRandomUnlockedShipOfType(GameObject[] enemies) {
        var unlockedEnemies = new List<GameObject>();

        foreach (var enemy in enemies) {
            if (enemy.GetComponent<Enemy>().unlockDifficulty <= gameDifficulty)
                unlockedEnemies.Add(enemy);
        }
        if (unlockedEnemies.Count == 0)
            return null;
        
        return unlockedEnemies[Random.Range(0, unlockedEnemies.Count)];
    }
    
    /// <summary>
    /// Drops the pattern whose name matches the last one stored for the given ship class, then
    /// returns the EnemyPattern component of a random pick.
    /// </summary>
    private EnemyPattern GetRandomPatternFrom(GameObject[] groupType, Enemy.Types type) {
        var availablePatterns = new List<GameObject>();

        foreach (var pattern in groupType) {
            if (type == Enemy.Types.Fighter) {
                if (lastFightersPattern != pattern.name)
                    availablePatterns.Add(pattern);
            }
            else if (type == Enemy.Types.Frigate) {
                if (lastFrigatesPattern != pattern.name)
                    availablePatterns.Add(pattern);
            }
            else if (type == Enemy.Types.Cruiser) {
                if (lastCruisersPattern != pattern.name)
                    availablePatterns.Add(pattern);
            }
        }
        
        
        return availablePatterns[Random.Range(0, groupType.Length)].GetComponent<EnemyPattern>();
    }
}
