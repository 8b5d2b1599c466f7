using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(OpenNextScreen());
    }

    /// <summary>
    /// Waits 7 s of scaled time, then loads the scene named "Game", which must be in the build
    /// list.
    /// </summary>
    IEnumerator OpenNextScreen ()
    {
        yield return new WaitForSeconds (7);
        SceneManager.LoadScene("Game");
    }
}
