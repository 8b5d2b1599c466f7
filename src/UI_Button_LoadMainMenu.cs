/*
 * Returns to the menu scene from this button's click or from LoadMenu. Both reset Time.timeScale
 * to 1 first, so a game paused at 0 does not stay frozen in the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Button_LoadMainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Scene - Menu");
        });
    }

    public void LoadMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Scene - Menu");
    }
}
