using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Stops and restarts game time for the pause menu; the pause button's onClick calls Pause.
/// </summary>
public class Pause_Control : MonoBehaviour
{
    // A mission starts neither paused nor at its level end.
    private void Awake()
    {
        KeyInputControlInGame.Pause = KeyInputControlInGame.IsLevelEnd = false;
    }

    public void Pause()
    {
        Time.timeScale = 0;
        KeyInputControlInGame.Pause = true;
    }

    public void Unpause()
    {
        Time.timeScale = 1;
        KeyInputControlInGame.Pause = false;
    }

    public void RestartLevel()
    {
        Unpause();
        SceneManager.LoadScene("Scene - Game");
    }
}
