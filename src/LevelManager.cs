/*
 * Creates and announces a Level at Start. On a won level it clears the boss flag so a new boss is
 * chosen, raises the saved difficulty by 0.01, saves, and records an achievement.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    
    private Level level;

    [SerializeField] private int waveCount = 30;
    
    private void Start() {
        CreateLevel();
    }
    
    private void OnEnable() {
        LevelEvents.OnLevelFinish += GetOutcome;
    }
    
    private void OnDisable() {
        LevelEvents.OnLevelFinish -= GetOutcome;
        level?.UnsubscribeFromEvents();
    }

    private void GetOutcome(bool outcome) {
        if (outcome) {
            EnemySpawner.spawnBoss = false;
            PrefsManager.Difficulty += 0.01f;
            PrefsManager.SaveData();
            GameAchievements.UnlockAchievement(AchievementName.Kill_FIRST_BOSS);
            GameAchievements.StoreStats();
        }
    }

    public void CreateLevel() {
        // Example: Difficulty 0.05 gives 5 + 30 = 35 waves.
        level = new Level((int)(PrefsManager.Difficulty * 100) + waveCount, PrefsManager.Difficulty);
        LevelEvents.CreateNewLevel(level);
    }
    

}
