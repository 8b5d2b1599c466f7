/*
 * Keeps a static table of achievements and their unlocked flags, mirrored to Steam user stats.
 * Constructing an instance registers Steam callbacks and requests the current stats. When they
 * arrive, OnUserStatsReceived rebuilds the table from Steam and copies the numeric stats into
 * PrefsManager. StoreStats pushes the prefs values back, StoreStat sends one value, and
 * UnlockAchievement marks a table entry and also sets it on Steam when Steam is up. Steam calls
 * are skipped when SteamManager is not initialized, so the table keeps working without Steam.
 */
using Steamworks;
using UnityEngine;

public class GameAchievements
{
    /// <summary>
    /// Compared with each callback's m_nGameID so that results for other apps are ignored; it stays
    /// default when Steam was not initialized at construction.
    /// </summary>
    private CGameID m_GameID;

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    public static int Threx = 0;

    public GameAchievements()
    {
        if (!SteamManager.Initialized)
            return;

        m_GameID = new CGameID(SteamUtils.GetAppID());

        // Kept in fields so the callback objects stay referenced for as long as this instance
        // lives.
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        // The reply comes later through OnUserStatsReceived, not as a return value.
        SteamUserStats.RequestCurrentStats();
    }

    public static void StoreStats()
    {
        if (!SteamManager.Initialized)
            return;

        // Difficulty is sent as PrefsManager holds it, while OnUserStatsReceived multiplies the
        // Steam value by 100 before saving it.
        SteamUserStats.SetStat("Difficulty", PrefsManager.Difficulty);
        SteamUserStats.SetStat("TotalCoins", PrefsManager.TotalCoins);
        SteamUserStats.SetStat("CurrentCoins", PrefsManager.Coins);
        SteamUserStats.SetStat("EnemyKills", PrefsManager.Kills);
        SteamUserStats.SetStat("Armor", PrefsManager.GetInt("Armor"));
        SteamUserStats.SetStat("Defenders", PrefsManager.GetInt("Defenders"));
        SteamUserStats.SetStat("Drones", PrefsManager.GetInt("Drones"));
        SteamUserStats.SetStat("MainGun", PrefsManager.GetInt("MainGun"));
        SteamUserStats.SetStat("ShockWave", PrefsManager.GetInt("ShockWave"));
        SteamUserStats.SetStat("StopTime", PrefsManager.GetInt("StopTime"));

        // SetStat only changes the values held by the Steam client; StoreStats uploads them.
        SteamUserStats.StoreStats();
    }
    public static void StoreStat(string statName, int amount)
    {
        if (!SteamManager.Initialized)
            return;
        // Each overload uploads at once, so calling it in a loop sends one store request per call.
        SteamUserStats.SetStat(statName, amount);
        SteamUserStats.StoreStats();
    }
    public static void StoreStat(string statName, float amount)
    {
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.SetStat(statName, amount);
        SteamUserStats.StoreStats();
    }
    public static void ResetStats(bool bAchievementsToo)
    {
        if (!SteamManager.Initialized)
        { Debug.LogWarning("SteamClient is not Initialized!"); return; }
        // Requesting stats again after the reset makes OnUserStatsReceived rebuild the table and
        // overwrite the prefs with the reset values.
        SteamUserStats.ResetAllStats(bAchievementsToo);
        SteamUserStats.RequestCurrentStats();
    }

    public static void UnlockAchievement(AchievementName achievement)
    {
        // Linear search by enum value; an entry that is already unlocked returns at once, so
        // repeated calls neither resend to Steam nor log.
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            var item = m_Achievements[i];
            if (achievement == item.achievementName)
            {
                if (item.isAchieved) return;
                // Achievement is a struct, so item is a copy and must be written back into the
                // array for the change to last.
                item.isAchieved = true;
                m_Achievements[i] = item;

                // The local flag is set even without Steam, so the list screens show the unlock
                // offline.
                if (SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement(achievement.ToString());
                    SteamUserStats.StoreStats();
                }
                return;
            }
        }
        // Reached only when the name has no entry in m_Achievements.
        Debug.LogError(string.Concat(achievement.ToString()," is not find"));

    }

    //-----------------------------------------------------------------------------
    // Purpose: Get the stats and achievements
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {

                Debug.Log("Received stats and achievements from Steam\n");

                for (int i = 0; i < m_Achievements.Length; i++)
                {
                    AchievementName achievement = m_Achievements[i].achievementName;

                    // Every entry is rebuilt from Steam's flag, replacing whatever local flag the
                    // array held.
                    SteamUserStats.GetAchievement(achievement.ToString(), out bool hasAchieved);

                    m_Achievements[i] = new Achievement(achievement, hasAchieved);
                }

                SteamUserStats.GetStat("Difficulty", out float _difficulty);
                SteamUserStats.GetStat("TotalCoins", out int _totalCoins);
                SteamUserStats.GetStat("CurrentCoins", out int _Coins);
                SteamUserStats.GetStat("EnemyKills", out int _kills);
                SteamUserStats.GetStat("Armor", out int _armor);
                SteamUserStats.GetStat("Defenders", out int _Defenders);
                SteamUserStats.GetStat("Drones", out int _Drones);
                SteamUserStats.GetStat("MainGun", out int _MainGun);
                SteamUserStats.GetStat("ShockWave", out int _ShockWave);
                SteamUserStats.GetStat("StopTime", out int _StopTime);
                // A zero difficulty becomes 0.01, so the saved value is 1 instead of 0; a Steam
                // value of 0.35 is saved as 35.
                if (_difficulty == 0) _difficulty = 0.01f;

                PrefsManager.SetFloat("Difficulty", _difficulty * 100);
                PrefsManager.SetInt("TotalCoins", _totalCoins);
                // Steam's CurrentCoins maps to the Coins pref and EnemyKills maps to Kills; the
                // other names match.
                PrefsManager.SetInt("Coins",_Coins);
                PrefsManager.SetInt("Kills", _kills);
                PrefsManager.SetInt("Armor", _armor);
                PrefsManager.SetInt("Defenders", _Defenders);
                PrefsManager.SetInt("Drones", _Drones);
                PrefsManager.SetInt("MainGun", _MainGun);
                PrefsManager.SetInt("ShockWave", _ShockWave);
                PrefsManager.SetInt("StopTime", _StopTime);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored!
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // In the Steamworks API, a zero m_nMaxProgress means a full unlock, not a progress
            // notice.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
                for (int i = 0; i < m_Achievements.Length; i++)
                {
                    var item = m_Achievements[i];
                    // Matches by the enum's name string, the same string UnlockAchievement sends
                    // to Steam.
                    if (pCallback.m_rgchAchievementName == item.achievementName.ToString())
                    {
                        // The handler exits after the first match; an unknown name falls through
                        // with no message.
                        if (item.isAchieved) return;
                        item.isAchieved = true;
                        m_Achievements[i] = item;
                        return;
                    }
                }     
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }


    /// <summary>
    /// Value type that pairs an enum name with its unlocked flag; achieved defaults to false.
    /// </summary>
    public struct Achievement
    {
        public AchievementName achievementName;
        public bool isAchieved;


        public Achievement(AchievementName achievementID, bool achieved = false)
        {
            achievementName = achievementID;
            isAchieved = achieved;

        }
    }

    /// <summary>
    /// Shared static table that the list UIs read and that UnlockAchievement and the Steam
    /// callbacks update in place; each enum name appears once, and the lookups stop at the first
    /// match.
    /// </summary>
    public static Achievement[] m_Achievements = new Achievement[]
    {
        new Achievement(AchievementName.Kill_FIRST_BOSS),
        new Achievement(AchievementName.STOP_TIME_BOSS),
        new Achievement(AchievementName.WIN_10_LEVELS),
        new Achievement(AchievementName.WIN_50_LEVELS),
        new Achievement(AchievementName.WIN_100_LEVELS),
        new Achievement(AchievementName.ARMOR_TO_MAX),
        new Achievement(AchievementName.DEFENFERS_TO_MAX),
        new Achievement(AchievementName.DRONS_TO_MAX),
        new Achievement(AchievementName.MAINGUN_TO_MAX),
        new Achievement(AchievementName.SHOCKWAVE_TO_MAX),
        new Achievement(AchievementName.STOPTIME_TO_MAX),
        new Achievement(AchievementName.FIRST_UPGRADE),
        new Achievement(AchievementName.NUKE_10),
        new Achievement(AchievementName.GET_1000_COIN),
        new Achievement(AchievementName.GET_10000_COIN),
        new Achievement(AchievementName.GET_50000_COIN),
        new Achievement(AchievementName.KILL_1000_ENEMY),
        new Achievement(AchievementName.KILL_5000_ENEMY),
        new Achievement(AchievementName.KILL_10000_ENEMY),
        new Achievement(AchievementName.THREX)
    };
}
