/*
 * Fills its own transform with one row per entry of GameAchievements.m_Achievements each time it
 * is enabled, with the first child showing the name and the second "+" or "-", and destroys those
 * rows when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivementListUI : MonoBehaviour
{
    public GameObject prefab;
    void OnEnable()
    {
        
        foreach (var item in GameAchievements.m_Achievements)
        {
            var li = Instantiate(prefab, transform).transform;
            li.GetChild(0).GetComponent<Text>().text = item.achievementName.ToString();
            li.GetChild(1).GetComponent<Text>().text = item.isAchieved ? "+" : "-";
        }
    }

    private void OnDisable()
    {
        for (int i = transform.childCount, index = 0; index < i; index++)
            Destroy(transform.GetChild(index).gameObject);
    }
}
