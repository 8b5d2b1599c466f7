using UnityEngine;

/// <summary>
/// Saved progress and settings over PlayerPrefs. Upgrade levels are the int keys "Armor",
/// "Defenders", "Drones", "MainGun", "ShockWave" and "StopTime"; bools are stored as 1 or 0.
/// </summary>
public static class PrefsManager
{
    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

    public static int GetInt(string key) => PlayerPrefs.GetInt(key);

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

    public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);

    public static void DeleteAll() => PlayerPrefs.DeleteAll();

    /// <summary>
    /// Writes the prefs to disk.
    /// </summary>
    public static void SaveData() => PlayerPrefs.Save();

    /// <summary>
    /// Grows by 0.01 per mission won. It is kept as a percentage, so 0.05 is stored as 5, and a new
    /// player starts at 1, which is 0.01. The percentage is rounded to two decimals so that repeated
    /// steps of 0.01 do not drift.
    /// </summary>
    public static float Difficulty
    {
        get => PlayerPrefs.GetFloat("Difficulty", 1f) / 100f;
        set => PlayerPrefs.SetFloat("Difficulty", Mathf.Round(value * 10000f) / 100f);
    }

    public static int Coins
    {
        get => PlayerPrefs.GetInt("Coins");
        set => PlayerPrefs.SetInt("Coins", value);
    }

    public static int TotalCoins
    {
        get => PlayerPrefs.GetInt("TotalCoins");
        set => PlayerPrefs.SetInt("TotalCoins", value);
    }

    public static int Kills
    {
        get => PlayerPrefs.GetInt("Kills");
        set => PlayerPrefs.SetInt("Kills", value);
    }

    public static bool OST
    {
        get => PlayerPrefs.GetInt("OST", 1) == 1;
        set => PlayerPrefs.SetInt("OST", value ? 1 : 0);
    }

    /// <summary>
    /// Setting it tells the sound effects listeners at once.
    /// </summary>
    public static bool SFX
    {
        get => PlayerPrefs.GetInt("SFX", 1) == 1;
        set
        {
            PlayerPrefs.SetInt("SFX", value ? 1 : 0);
            EventManager.ChangeSFXState(value);
        }
    }

    public static bool Vibration
    {
        get => PlayerPrefs.GetInt("Vibration", 1) == 1;
        set => PlayerPrefs.SetInt("Vibration", value ? 1 : 0);
    }

    /// <summary>
    /// Setting it switches the ship's controls at once.
    /// </summary>
    public static Controls.Type Control
    {
        get => (Controls.Type)PlayerPrefs.GetInt("Control");
        set
        {
            PlayerPrefs.SetInt("Control", (int)value);
            EventManager.ChangeControls(value);
        }
    }

    /// <summary>
    /// False until the player has made the first-run control choice.
    /// </summary>
    public static bool ControlsSelected
    {
        get => PlayerPrefs.GetInt("ControlsSelected") == 1;
        set => PlayerPrefs.SetInt("ControlsSelected", value ? 1 : 0);
    }
}
