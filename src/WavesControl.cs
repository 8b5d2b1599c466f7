/*
 * Builds waves of enemy ships whose number, type, group size and attack chance scale with a
 * difficulty from 0 to 1. A wave is a list of groups spaced in time. Each group enters from a
 * random screen edge, and each ship in it is instantiated at once but kept inactive inside a
 * ShipInWave until its countdown ends. Player kills arrive through an event and mark the matching
 * entry dead. The wave counts as finished when every entry has both counted down and died.
 */
using System;
using System.Collections.Generic;
using BulletMLLib;
using UnityEngine;
using Random = UnityEngine.Random;

public class WavesControl : MonoBehaviour
{
    public enum WaveStates
    {
        Idle,
        Initializing,
        InProgress,
        Finished
    }

    [Range(0f, 1f)]
    public float gameDifficulty;

    public GameObject[] npcs;

    public WaveStates state;


    public GameObject[] shipsPatterns;

    /// <summary>
    /// This count only chooses between the "Waves left" and "Final wave!" messages.
    /// </summary>
    private int wavesLeftInThisLevel = 10;

    /// <summary>
    /// Holds the scene instances for the current wave; CreateWave clears it before it builds the
    /// next wave.
    /// </summary>
    private readonly List<ShipInWave> shipsInWave = new List<ShipInWave>();

    private void OnEnable()
    {
        EventManager.OnObjectDestoyedByPlayer += DeactivateDeadShip;
    }

    private void OnDisable()
    {
        EventManager.OnObjectDestoyedByPlayer -= DeactivateDeadShip;
    }


    void Start()
    {
        // The value from GameManager replaces the inspector value, so the slider applies only
        // until Start runs.
        gameDifficulty = BulletMLLib.GameManager.GameDifficulty();
    }

    private bool WaveIsFinished()
    {
        // An empty list has nothing to check, so it counts as finished.
        foreach (var ship in shipsInWave)
            if (!ship.SpawnedAndDied())
                return false;

        Debug.Log("Wave is finished");
        return true;
    }

    private void DeactivateDeadShip(GameObject deadShip, bool arg)
    {
        // Matching is by instance, since prefab holds the spawned copy. The bool argument is
        // ignored.
        foreach (var ship in shipsInWave)
            if (ship.prefab.Equals(deadShip))
                ship.Deactivate();
    }

    private void CreateWave()
    {
        if (wavesLeftInThisLevel > 1)
            EventManager.UpdateNotification("Waves left:" + wavesLeftInThisLevel);
        else
            EventManager.UpdateNotification("Final wave!");

        shipsInWave.Clear();

        // At difficulty 0.5 this gives (int)13 = 13 groups, with group start times 3 - 0.75 = 2.25
        // seconds apart.
        var amountOfShips = (int) (8 + 10 * gameDifficulty);
        var timeStamp = 0f;
        for (var i = 0; i < amountOfShips; i++)
        {
            CreateShipsGroup(timeStamp, GetRandomAllowedShip());
            timeStamp += 3f - gameDifficulty * 1.5f;
        }


        state = WaveStates.InProgress;
    }

    private void CreateShipsGroup(float shipSpawnTimestamp, GameObject shipToSpawn)
    {
        var groupSize = GetGroupSize(shipToSpawn);
        // Each ship in a group starts 0.2 seconds after the one before it, and the first starts
        // 0.2 seconds after the group's time.
        var timeLag = .2f;

        Vector3 shipStart;
        Vector2 direction;

        // Range(0, 10) gives 0 to 9, so 4 in 10 groups come from the right. Of the rest, 4 in 10
        // come from the top and the others from the bottom.
        if (Random.Range(0, 10) > 5)
        {
            // Viewport values of 1.1 and -0.1 place the start just off screen. The position along
            // the edge is kept between 0.1 and 0.9 on the right edge, and between 0.4 and 0.9 on
            // the top and bottom.
            shipStart = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(1f, 9f) / 10, 0));
            direction = -Vector2.right;
        }
        else
        {
            if (Random.Range(0, 10) > 5)
            {
                shipStart = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(4f, 9f) / 10, 1.1f, 0));
                direction = -Vector2.up;
            }
            else
            {
                shipStart = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(4f, 9f) / 10, -0.1f, 0));
                direction = Vector2.up;
            }
        }


        for (var i = 0; i < groupSize; i++)
        {
            shipSpawnTimestamp += timeLag;

            shipsInWave.Add(new ShipInWave(Instantiate(shipToSpawn, shipStart, transform.rotation), shipSpawnTimestamp,
                WillAttackBasedOnDifficulty(), direction));
        }
    }

    private bool WillAttackBasedOnDifficulty()
    {
        // The left side never exceeds 0.1, so every ship attacks once difficulty is above 0.1.
        return Random.Range(0f, 1f) / 10f < gameDifficulty;
    }

    private GameObject GetRandomAllowedShip()
    {
        // Fighters are always allowed; frigates are added above 0.1 difficulty and cruisers above
        // 0.2.
        var allowedShipTypes = new List<Enemy.Types> {Enemy.Types.Fighter};
        if (gameDifficulty > 0.1f)
            allowedShipTypes.Add(Enemy.Types.Frigate);
        if (gameDifficulty > 0.2f)
            allowedShipTypes.Add(Enemy.Types.Cruiser);

        var finalChoiceList = new List<GameObject>();

        // A prefab listed twice in npcs is added twice, which doubles its chance of being picked.
        foreach (var ship in npcs)
        foreach (var shipType in allowedShipTypes)
            if (ship.GetComponent<Enemy>().type == shipType)
                finalChoiceList.Add(ship);


        // If no npc has an allowed type, the list is empty and indexing it throws.
        return finalChoiceList[Random.Range(0, finalChoiceList.Count)];
    }

    private int GetGroupSize(GameObject shipArchetypeToSpawn)
    {
        var groupSize = 1;
        // At difficulty 0.5 the group sizes are 10 fighters, (int)4.5 = 4 frigates, or 2 cruisers.
        // Any other type gets 1.
        if (shipArchetypeToSpawn.GetComponent<Enemy>().type == Enemy.Types.Fighter)
            return (int) (5f + 10 * gameDifficulty);
        if (shipArchetypeToSpawn.GetComponent<Enemy>().type == Enemy.Types.Frigate)
            return (int) (3f + 3 * gameDifficulty);
        if (shipArchetypeToSpawn.GetComponent<Enemy>().type == Enemy.Types.Cruiser)
            return (int) (1f + 2 * gameDifficulty);

        return groupSize;
    }
}

/// <summary>
/// Wraps one spawned ship instance with its countdown to activation, its attack choice and its
/// travel direction.
/// </summary>
public class ShipInWave
{
    public GameObject prefab;
    public float shipSpawnTimestamp;
    public bool willAttack;
    public bool isDead;
    public Vector2 direction;

    public ShipInWave(GameObject prefab, float shipSpawnTimestamp, bool willAttack, Vector2 direction)
    {
        this.prefab = prefab;
        // The ship stays inactive until Activate, even though it already exists in the scene.
        this.prefab.SetActive(false);
        this.shipSpawnTimestamp = shipSpawnTimestamp;
        this.willAttack = willAttack;
        this.direction = direction;
    }

    public bool ReadyToSpawn()
    {
        if (!isDead)
        {
            // Each call subtracts the frame time, so the countdown is in seconds only if this is
            // called once per frame. A dead ship's timer stops.
            shipSpawnTimestamp -= Time.deltaTime;
            if (shipSpawnTimestamp <= 0)
                return true;
            return false;
        }

        return false;
    }

    public void Activate()
    {
        prefab.SetActive(true);
        prefab.GetComponent<Enemy>().InitializeShip(willAttack, direction);
    }

    public void Deactivate()
    {
        isDead = true;
        prefab.SetActive(false);
    }

    public bool SpawnedAndDied()
    {
        // A ship that was killed before its countdown ended does not count, so the wave waits for
        // the countdown too.
        if (shipSpawnTimestamp <= 0 && isDead)
            return true;

        return false;
    }
}
