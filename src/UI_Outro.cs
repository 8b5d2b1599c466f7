/*
 * Shows the end-of-mission screen when a level finishes. It hides the in-game panel and sets
 * localised success or failure texts for the mission number. After 2 s it opens the statistics
 * panel, selects the next button and flags the level end for keyboard input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Outro : MonoBehaviour
{
    [SerializeField]private GameObject panelStatistics;
    [SerializeField] private GameObject panelIngame;
    [SerializeField] private Text textFinishState;
    [SerializeField] private Text textNextButton;
    [SerializeField] private GameObject nextButton;
    int currLevel;

    private void Start()
    {
        // The mission number is difficulty as a whole percent, read once at Start, so 0.12 gives
        // 12.
        currLevel = Mathf.RoundToInt(PrefsManager.Difficulty * 100f);
    }

    private void OnEnable()
    {
        LevelEvents.OnLevelFinish += ShowPanel;
    }

    private void OnDisable()
    {
        LevelEvents.OnLevelFinish -= ShowPanel;
    }

    private void ShowPanel(bool outcome)
    {
        panelIngame.SetActive(false);
        if (outcome)
        {
            textFinishState.text = Localisation.GetString("Mission") + "."+currLevel + "." + Localisation.GetString("Complete");
            textNextButton.text = Localisation.GetString("Next");
            // Threx counts consecutive wins: the fourth win in a row unlocks the THREX achievement
            // and resets the count, and any failure resets it to zero.
            GameAchievements.Threx++;
            if (GameAchievements.Threx >= 4)
            {
                GameAchievements.UnlockAchievement(AchievementName.THREX);
                GameAchievements.Threx = 0;
            }
        }
        else
        {
            textFinishState.text = Localisation.GetString("Mission")+"." + currLevel + "."+Localisation.GetString("Fail");
            textNextButton.text = Localisation.GetString("Restart");
            GameAchievements.Threx = 0;
        }
        StartCoroutine(Delay(2f));
    }

    private IEnumerator Delay(float delay)
    {
        yield return new WaitForSeconds(delay);
        panelStatistics.SetActive(true);

        EventSystem.current.SetSelectedGameObject(nextButton);
        KeyInputControlInGame.IsLevelEnd = true;
    }
}
