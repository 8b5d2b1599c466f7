using UnityEngine;

/// <summary>
/// One shop entry. Its name is both its PlayerPrefs key and its localisation key; description is the
/// localisation key of its text. prices[i] is the price of going from level i to level i + 1.
/// </summary>
public class UpgradeSO : ScriptableObject
{
    public string description;
    public Sprite icon;
    public int maxLevel;
    public int currentLevel;
    public int[] prices;

    /// <summary>
    /// Reads the saved level.
    /// </summary>
    public void Init()
    {
        currentLevel = PrefsManager.GetInt(name);
    }

    public int CurrentUpgradeLevel => currentLevel;

    /// <summary>
    /// The price of the next level, so it is only defined below maxLevel.
    /// </summary>
    public int UpgradePrice => prices[currentLevel];

    public bool CanUpgrade()
    {
        return currentLevel < maxLevel && PrefsManager.Coins >= UpgradePrice;
    }

    public void BuyUpgradeLevel()
    {
        PrefsManager.Coins -= UpgradePrice;
        currentLevel++;
        PrefsManager.SetInt(name, currentLevel);
        PrefsManager.SaveData();
    }
}
