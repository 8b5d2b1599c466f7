/*
 * Lists achievements under achivementParent while enabled and clears them on disable. It also
 * gives button handlers that shift coins, difficulty and kills by fixed steps, or wipe the saved
 * prefs and the Steam stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatWindow : MonoBehaviour
{
    public Transform achivementParent;
    public GameObject prefab;
    void OnEnable()
    {
        
        foreach (var item in GameAchievements.m_Achievements)
        {
            var li = Instantiate(prefab,achivementParent).transform;
            li.GetChild(0).GetComponent<Text>().text = item.achievementName.ToString();
            li.GetChild(1).GetComponent<Text>().text = item.isAchieved ? "+" : "-";
        }
    }

    private void OnDisable()
    {
        // childCount is read once into i, and Destroy takes effect at frame end, so
        // GetChild(index) still reaches every row during the loop.
        for (int i = achivementParent.childCount, index = 0; index < i; index++)
            Destroy(achivementParent.GetChild(index).gameObject);
    }

    public void AddRemoveCoins(bool add)
    {
        if (add)
        {
            // Adding also raises TotalCoins while removing lowers only Coins, so this handler
            // never lowers the lifetime total.
            PrefsManager.Coins += 10000;
            PrefsManager.TotalCoins += 10000;

        }
        else
            PrefsManager.Coins -= 10000;

    }
    public void AddRemoveDifficulty(bool add)
    {
        if (add) PrefsManager.Difficulty += 0.1f;
        else PrefsManager.Difficulty -= 0.1f;
    }
    public void AddRemoveKills(bool add)
    {
        if (add) PrefsManager.Kills += 1000;
        else PrefsManager.Kills -= 1000;
    }

    public void ResetAll(bool bAchievementsToo)
    {
        PrefsManager.DeleteAll();
        GameAchievements.ResetStats(bAchievementsToo);
    }
}
