/// <summary>
/// Plain per-level record of waves, boss flag and tallies; PhaseComplete holds once wavesCount is
/// -1 and destroyed ships equal spawned ships.
/// </summary>
public class LevelData {
    public int wavesCount;
    public bool spawnBoss;

    public int shipsSpawned;
    public int shipsDestroyed;

    public float damageTaken;

    public int coinsPickedUp;

    public LevelData(int wavesCount, bool spawnBoss) {
        this.wavesCount = wavesCount;
        this.spawnBoss = spawnBoss;
        
    }

    public bool PhaseComplete() {
        return wavesCount == -1 && shipsDestroyed == shipsSpawned;
    }

    


}
