using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level-end Next button: loads the game scene again, which builds the next mission from the
/// saved difficulty.
/// </summary>
public class LoadLevel : MonoBehaviour
{
    public void LoadLvl()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Scene - Game");
    }
}
