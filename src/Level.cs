/*
 * Holds one level's progress in a plain class driven by events. The constructor subscribes to
 * spawn, destroy, finish, state-request and boss-death events, so UnsubscribeFromEvents must be
 * called to release it. Spawners take waves off wavesLeft. Once no waves remain and destroyed
 * enemies have caught up with spawned ones, the next destroyed event in the waves state moves to
 * boss. A boss death finishes the level, which sets end. Every assignment through State broadcasts
 * the new state.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public class Level {
    public enum LevelStates {
        initializing,
        spawn,
        start,
        waves,
        boss,
        end,
    }

    public LevelStates state;
    
    public int wavesLeft;
    public int enemiesSpawned;
    public int enemiesDestroyed;
    
    public float levelDifficulty;

    private bool playerCanGetBulletHellAchievement = true;

    public Level(int wavesToSpawn, float levelDifficulty) {
        wavesLeft = wavesToSpawn;
        this.Difficulty = levelDifficulty;
        
        SubscribeToEvents();
        
        Debug.Log("LevelDifficulty " + levelDifficulty);
    }

    private void SubscribeToEvents() {
        LevelEvents.OnLevelFinish += LevelFinished;
        LevelEvents.OnStateRequest += ReturnState;
        LevelEvents.OnEnemySpawn += EnemySpawn;
        EventManager.OnObjectDestoyedByPlayer += EnemyDestroyed;
        
        LevelEvents.OnBossDeath += BossDeathHandler;
        
    }
    
    public void UnsubscribeFromEvents() {
        LevelEvents.OnLevelFinish -= LevelFinished;
        LevelEvents.OnStateRequest -= ReturnState;
        LevelEvents.OnEnemySpawn -= EnemySpawn;
        EventManager.OnObjectDestoyedByPlayer -= EnemyDestroyed;
        
        LevelEvents.OnBossDeath -= BossDeathHandler;
    }

    private void LevelFinished(bool outcome) {
        State = LevelStates.end;
    }

    private void BossDeathHandler() {
        // Raises the level-finish event, which comes back through LevelFinished and sets the state
        // to end.
        LevelEvents.FinishLevel(true);
    }


    public LevelStates ReturnState() {
        return state;
    }
    
    private void EnemySpawn() {
        enemiesSpawned++;
    }
    
    /// <summary>
    /// Only Enemy-tagged objects are counted, but the completion check runs for every destroyed
    /// object.
    /// </summary>
    private void EnemyDestroyed(GameObject obj, bool byPlayer) {
        if (obj.tag == "Enemy") {
            enemiesDestroyed++;
            
            if (!byPlayer) {
                playerCanGetBulletHellAchievement = false;
            }
        }

        // Example: wavesLeft 0 with 12 spawned and 12 destroyed is complete, while 11 destroyed is
        // not.
        if (!StateComplete())
            return;

        if (state == LevelStates.waves) {
            State = LevelStates.boss;
        }
        
    }

    public int GetLevelCount() {
        return wavesLeft;
    }

    public int GetDestroyedEnemiesCount() {
        return enemiesDestroyed;
    }
    
    public void RemoveWave() {
        // Not clamped, so several spawners can push the count below zero; StateComplete tests for
        // zero or less.
        wavesLeft--;
    }
    
    public float Difficulty {
        get => levelDifficulty;
        set => levelDifficulty = value;
    }
    
    public LevelStates State {
        get => state;
        set {
            state = value;
            LevelEvents.UpdateLevelState(state);
        }
    }
    
    public void NextState() {
        Debug.Log(Generic.Next<LevelStates>(state));
        State = Generic.Next<LevelStates>(state);
    }

    public bool StateComplete() {
        return wavesLeft <= 0 && !(enemiesDestroyed < enemiesSpawned);
    }
}
