/*
 * Animates the hangar menu scene and runs the ship launch. Start begins two self-restarting
 * coroutines. One moves a ship silhouette across the background to the mirrored x, destroys it,
 * waits and starts again. The other does the same with a randomly chosen car. The launch event
 * starts three coroutines at once, each waiting 0.8 seconds: the ship grows to full scale, the
 * ship eases right while the camera zooms in, and the camera follows. The game scene loads
 * asynchronously once the ship nears its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hangar : MonoBehaviour {
    public GameObject player;
    public GameObject tunnel;
    public GameObject shipSilhouette;
    /// <summary>
    /// One of these prefabs is picked at random for each car pass.
    /// </summary>
    public GameObject[] hangarCars;

    /// <summary>
    /// Cached in Start; the launch coroutines read it, so a launch relies on Start having run.
    /// </summary>
    private Camera mainC;
    private void OnEnable() {
        MenuEvents.LaunchShipEvent += LaunchShip;
    }

    private void OnDisable() {
        MenuEvents.LaunchShipEvent -= LaunchShip;
    }
    
    

    private void Start() {
        mainC = Camera.main;
        StartCoroutine(SilhouetteLifetime());
        StartCoroutine(CarLifetime());
    }

    IEnumerator SilhouetteLifetime() {
        Vector3 spawnPosition = Vector3.zero;
        // The integer Random.Range gives 0 to 9, so values 6 to 9 start the silhouette on the
        // right, four times in ten.
        if (Random.Range(0, 10) > 5)
            spawnPosition = new Vector3(5, Random.Range(0.51f, 1.31f), 100);
        else {
            spawnPosition = new Vector3(-5, Random.Range(0.51f, 1.31f), 100);
        }

        // Mirrored exit point, so a silhouette starting at x 5 leaves at x -5.
        Vector3 deathPosition = spawnPosition;
        deathPosition.x *= -1;
        
        GameObject silhouette = Instantiate(shipSilhouette, spawnPosition, transform.rotation);
        silhouette.transform.parent = transform;

        // Silhouettes are flipped when travelling left to right; cars are flipped in the opposite
        // case.
        if (spawnPosition.x < deathPosition.x) {
            Vector3 silhouetteScale = silhouette.transform.localScale;
            silhouetteScale.x *= -1;
            silhouette.transform.localScale = silhouetteScale;
        }
        
        // MoveTowards lands exactly on the target, so the inequality ends the loop. At one unit
        // per second, the ten-unit crossing takes about ten seconds.
        while (silhouette.transform.position != deathPosition) {
            silhouette.transform.position = Vector3.MoveTowards(silhouette.transform.position, deathPosition, Time.deltaTime);
            yield return null;
        }
        
        Destroy(silhouette);
        // Integer range, so the pause between silhouettes is 2 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(2, 10));
        StartCoroutine(SilhouetteLifetime());
    }
    
    IEnumerator CarLifetime() {
        Vector3 spawnPosition = Vector3.zero;
        if (Random.Range(0, 10) > 5)
            spawnPosition = new Vector3(5, Random.Range(0.86f, 1.15f), 100);
        else {
            spawnPosition = new Vector3(-5, Random.Range(0.86f, 1.15f), 100);
        }

        spawnPosition.y = Random.Range(-1.078f, -1.3f);
        Vector3 deathPosition = spawnPosition;
        deathPosition.x *= -1;
        
        GameObject silhouette = Instantiate(hangarCars[Random.Range(0,hangarCars.Length)], spawnPosition, transform.rotation);
        silhouette.transform.parent = transform;

        if (spawnPosition.x > deathPosition.x) {
            Vector3 silhouetteScale = silhouette.transform.localScale;
            silhouetteScale.x *= -1;
            silhouette.transform.localScale = silhouetteScale;
        }

        // Per-car speed of 1 to 3 units per second, so a ten-unit crossing takes roughly 3.3 to 10
        // seconds.
        var speed = Random.Range(1f, 3f);
        while (silhouette.transform.position != deathPosition) {
            silhouette.transform.position = Vector3.MoveTowards(silhouette.transform.position, deathPosition, Time.deltaTime * speed);
            yield return null;
        }
        
        Destroy(silhouette);
        // Pause between cars is 1 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(1, 10));
        StartCoroutine(CarLifetime());
    }

    private void LaunchShip() {
        StartCoroutine(MovePlayerShip());
        StartCoroutine(ScalePlayerShip());
        StartCoroutine(MoveCamera());
    }
    private IEnumerator ScalePlayerShip() {
        var targetScale = new Vector3(1, 1, 1);

        // Both this and MovePlayerShip enable the ship's first child when the launch starts.
        player.transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.8f);
        // Scale moves toward (1, 1, 1) at one unit per second; starting from 0.5 it takes half a
        // second.
        while (player.transform.localScale != targetScale) {
            player.transform.localScale =
                Vector3.MoveTowards(player.transform.localScale, targetScale, Time.deltaTime);
            yield return null;
        }
    }

    private IEnumerator MovePlayerShip() {
        // Turned off so the Animator no longer drives the ship while these coroutines move it.
        player.GetComponent<Animator>().enabled = false;
        Vector3 targetPosition = new Vector3(35.5f, 0, 0);

        player.transform.GetChild(0).gameObject.SetActive(true);
        
        yield return new WaitForSeconds(0.8f);

        // Lerp by deltaTime covers only part of the remaining distance each frame, so the ship
        // eases in without ever landing exactly on the target. The loop therefore ends within 0.5
        // units of it.
        while (Vector3.Distance(player.transform.position, targetPosition) > 0.5f) {
            player.transform.position = Vector3.Lerp(player.transform.position, targetPosition, Time.deltaTime);
            // The zoom eases toward an orthographic size of 2.6 in step with the ship.
            mainC.orthographicSize = Mathf.Lerp(mainC.orthographicSize, 2.6f, Time.deltaTime);
            yield return null;
        }
        
        // Loading by name requires the scene to be included in the build.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("Scene - Game");
        yield return asyncOperation;
        Debug.Log("Loading complete");
    }
    
    private IEnumerator MoveCamera() {
        Vector3 targetPosition = new Vector3(38, 0, 0);
        var camera = mainC.transform;
        yield return new WaitForSeconds(0.8f);

        while (camera.transform.position != targetPosition) {
            // The camera eases toward x 38, y 0, z -100.
            camera.position = Vector3.Lerp(camera.position, targetPosition - new Vector3(0,0,100), Time.deltaTime);
            yield return null;
        }
        
    }

    
}
