/*
 * Backs the quit-confirmation panel: Yes stores achievement stats, saves preferences and quits,
 * while No reopens the menu panel and hides this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitWindow : MonoBehaviour
{
    public Button buttonYes;
    public Button buttonNo;
    public GameObject panelMenu;

    private void Start()
    {

    }

    public void YesB()
    {
        GameAchievements.StoreStats();
        PrefsManager.SaveData();
        Application.Quit();
    }

    public void NoB()
    {
        panelMenu.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Preferences are also saved on any application quit, not only through Yes.
    /// </summary>
    private void OnApplicationQuit()
    {
        PrefsManager.SaveData();
    }
}
