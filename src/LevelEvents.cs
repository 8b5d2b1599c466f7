using System;

/// <summary>
/// Static events of a level's life: creation, state changes, spawns, kills and the finish. Each event
/// has a static method that raises it.
/// </summary>
public static class LevelEvents
{
    public static event Action<Level> OnNewLevelCreate;
    public static event Action<Level.LevelStates> OnStateUpdate;
    public static event Action<bool> OnLevelFinish;
    public static event Action OnEnemySpawn;
    public static event Action OnBossDeath;
    public static event Action<int> OnCoinPickUp;
    public static event Func<Level.LevelStates> OnStateRequest;

    public static void CreateNewLevel(Level level) => OnNewLevelCreate?.Invoke(level);

    public static void UpdateLevelState(Level.LevelStates state) => OnStateUpdate?.Invoke(state);

    /// <summary>
    /// outcome is true for a win and false for a loss.
    /// </summary>
    public static void FinishLevel(bool outcome) => OnLevelFinish?.Invoke(outcome);

    public static void SpawnEnemy() => OnEnemySpawn?.Invoke();

    public static void BossDied() => OnBossDeath?.Invoke();

    public static void PickUpCoin(int amount) => OnCoinPickUp?.Invoke(amount);

    /// <summary>
    /// Asks the running level for its state; with no level listening it is the first state,
    /// initializing.
    /// </summary>
    public static Level.LevelStates RequestLevelState() => OnStateRequest != null ? OnStateRequest() : default;
}
