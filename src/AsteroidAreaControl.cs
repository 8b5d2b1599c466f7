/*
 * Spawns asteroids at this object's x position while the level is in its waves or boss state. On
 * enable it decides whether the area runs at all; if it runs, level state changes start or cancel
 * a repeating SpawnAsteroid call, and slow motion pauses and resumes that call.
 */
using UnityEngine;

public class AsteroidAreaControl : MonoBehaviour
{
    public GameObject[] asteroidArray;

    public float maxScale;

    public float minScale;

    public float spawnRate;

    private bool isActive;

    private Level.LevelStates states;

    private void OnEnable()
    {
        // Above 0.3 difficulty, Range(0, 11) gives 0 to 10 and only 6 to 10 pass, so the area runs
        // in 5 of 11 cases. Otherwise isActive keeps its earlier value, which is false at first.
        if (PrefsManager.Difficulty > 0.3f) isActive = Random.Range(0, 11) > 5;
        if (isActive)
        {
            LevelEvents.OnStateUpdate += StartAsteroidSpawn;
            EventManager.OnSlowMotionUseEvent += StopMotion;
        }
        else
        {
            // Deactivating here calls OnDisable, which skips the unsubscribe because nothing was
            // subscribed.
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (isActive)
        {
            LevelEvents.OnStateUpdate -= StartAsteroidSpawn;
            EventManager.OnSlowMotionUseEvent -= StopMotion;
        }
    }

    private void StopMotion(bool motion)
    {
        if (motion)
        {
            CancelInvoke("SpawnAsteroid");
        }
        else
        {
            if (states == Level.LevelStates.waves && !IsInvoking("SpawnAsteroid") ||
                states == Level.LevelStates.boss && !IsInvoking("SpawnAsteroid"))
                if (asteroidArray.Length != 0)
                    InvokeRepeating("SpawnAsteroid", 0, spawnRate);
        }
    }

    private void StartAsteroidSpawn(Level.LevelStates state)
    {
        states = state;

        // The IsInvoking checks stop a second repeating call from being stacked on the first.
        if (state == Level.LevelStates.waves && !IsInvoking("SpawnAsteroid") ||
            state == Level.LevelStates.boss && !IsInvoking("SpawnAsteroid"))
            if (asteroidArray.Length != 0)
                InvokeRepeating("SpawnAsteroid", 0, spawnRate);
        if (state != Level.LevelStates.waves && state != Level.LevelStates.boss)
            CancelInvoke("SpawnAsteroid");
    }


    private void SpawnAsteroid()
    {
        var obj = Instantiate(asteroidArray[Random.Range(0, asteroidArray.Length)],
            new Vector3(transform.position.x, Random.Range(3f, -3f), 0), Quaternion.Euler(0, 0, Random.Range(-360f, 360f)));

        // With minScale 0.5 and maxScale 1.5 this gives 5 to 15, divided by 10, so 0.5 to 1.5
        // times the prefab's own scale.
        var size = Random.Range(minScale * 10, maxScale * 10) / 10;
        obj.transform.localScale *= size;

        // The integer overload of Range gives a leftward force of 50 to 99.
        obj.GetComponent<Obstacle>().Init(-Vector2.right * Random.Range(50, 100));
    }
}
