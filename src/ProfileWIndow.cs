/*
 * Shows stored coins, kills and progress whenever enabled. ResetProgres clears stored data and
 * achievement stats, then refreshes the texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileWIndow : MonoBehaviour
{
    public Text totalCoinsTxt;
    public Text destroyedTxt;
    public Text completedTxt;
    public Text nextTxt;

    private void OnEnable()
    {
        totalCoinsTxt.text = PrefsManager.TotalCoins.ToString();
        destroyedTxt.text = PrefsManager.Kills.ToString();
        // Progress is difficulty as a percent minus one, capped at 100: a difficulty of 0.25 shows
        // 24%, while the next mission shows 25.
        int roundedDifficulty = Mathf.RoundToInt(PrefsManager.Difficulty * 100 - 1f);
        if (roundedDifficulty > 100)
        {
            roundedDifficulty = 100;
        }
        completedTxt.text = roundedDifficulty.ToString() + "%";
        nextTxt.text = Mathf.RoundToInt(PrefsManager.Difficulty * 100).ToString();
    }

    public void ResetProgres()
    {
        PrefsManager.DeleteAll();
        GameAchievements.ResetStats(false);
        OnEnable();
    }
}
