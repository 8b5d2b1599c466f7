/*
 * Listens while enabled for objects destroyed by the player. When the event asks for spawning, it
 * may spawn one bonus by random chance and then a number of pooled coins set by the enemy type, or
 * a fixed amount for a boss. Whether shield bonuses are allowed, and the current difficulty, are
 * re-read from saved preferences on each enable.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
    public GameObject[] bonuses;
    public GameObject coin;
    [SerializeField]
    private Pools pools;
    [SerializeField]
    private int bossDropCoinCount = 40;
    [SerializeField]
    private int dropChance = 5;
    [SerializeField]
    private GameObject player;
    public bool bonusDropEnabled = true;
    public bool coinsDropEnabled = true;
    private bool shieldDrop;
    private float currentDiff;

    private void OnEnable()
    {
        EventManager.OnObjectDestoyedByPlayer += SpawnDrop;
        // A missing Defenders key counts as having no defenders.
        shieldDrop = PrefsManager.HasKey("Defenders") ? PrefsManager.GetInt("Defenders") > 0 : false;
        currentDiff = PrefsManager.Difficulty;
    }

    private void OnDisable()
    {
        EventManager.OnObjectDestoyedByPlayer -= SpawnDrop;
    }

    void SpawnDrop(GameObject destroyedObj, bool toSpawn)
    {
        if(toSpawn)
        {
            if(bonusDropEnabled)
            {
                int randomNumber = Random.Range(0, 100);
                // Random.Range(0, 100) yields 0 to 99, so dropChance 5 means a 5 percent roll per
                // kill.
                if (randomNumber < dropChance)
                {
                    int whatIsDrop = Random.Range(0, bonuses.Length);
                    // The shield bonus is skipped when the player has no defenders, so the bonuses
                    // array follows the order of Drop_TYPES.
                    if(whatIsDrop != (int)Drop_Control.Drop_TYPES.ShieldRestore || shieldDrop)
                    {
                        GameObject bonus = bonuses[whatIsDrop];
                        // A bonus whose unlockDifficulty exceeds the current difficulty is not
                        // spawned and no reroll happens, just as with a skipped shield, so the
                        // real drop rate is at most dropChance.
                        if (bonus.GetComponent<Drop_Control>().unlockDifficulty <= currentDiff)
                        {
                            Instantiate(bonus, destroyedObj.transform.position, transform.rotation);
                        }
                    }
                }
            }
            if(coinsDropEnabled)
            {
                int coinCount = 0;
                Enemy enemy = destroyedObj.GetComponent<Enemy>();
                Boss boss = destroyedObj.GetComponent<Boss>();

                // An Enemy component takes precedence over a Boss component; an object with
                // neither yields zero coins.
                if (enemy != null)
                {
                    if (enemy.type == Enemy.Types.Fighter) coinCount = 2;
                    if (enemy.type == Enemy.Types.Frigate) coinCount = 5;
                    if (enemy.type == Enemy.Types.Cruiser) coinCount = 10;
                    if (enemy.type == Enemy.Types.Turret) coinCount = 3;
                }
                else if (boss != null)
                {
                    coinCount = bossDropCoinCount;
                }

                for (int i = 0; i < coinCount; i++)
                {
                    GameObject newCoin = pools.GetObjectFromPool(coin.name);
                    newCoin.transform.position = destroyedObj.transform.position;
                    newCoin.SetActive(true);

                    // Boss coins are handed the player, while enemy coins get a position from
                    // GetNewCoinPosition near the kill point.
                    if (boss != null)
                    {
                        newCoin.GetComponent<Coin>().DroppedFromBoss(player);
                    }
                    else if (enemy != null)
                    {
                        newCoin.GetComponent<Coin>().SetPos(GetNewCoinPosition(destroyedObj.transform.position));
                    }
                }
            }
        }
    }

    Vector3 GetNewCoinPosition(Vector3 pos)
    {
        // Picks a point in a square of side twice the coin collider radius, centred on pos, with z
        // forced to 0; for example, radius 0.2 around (1, 3) gives x in 0.8–1.2 and y in 2.8–3.2.
        float radius = coin.GetComponent<CircleCollider2D>().radius;
        float newX = Random.Range(pos.x - radius, pos.x + radius);
        float newY = Random.Range(pos.y - radius, pos.y + radius);
        return new Vector3(newX, newY, 0f);
    }
}
