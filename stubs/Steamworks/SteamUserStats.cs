// Stand-in for Steamworks.NET's SteamUserStats: stats and achievements kept in SteamStats.txt under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> s_floats = new Dictionary<string, float>();
        private static readonly HashSet<string> s_achieved = new HashSet<string>();
        private static readonly List<string> s_newlyAchieved = new List<string>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "SteamStats.txt");

        private static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestCurrentStats()
        {
            SteamAPI.Queue(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>
        /// Any name is accepted and stored, so this stub returns true where Steamworks returns
        /// false for a stat the app does not define.
        /// </summary>
        public static bool SetStat(string pchName, int nData)
        {
            s_ints[pchName] = nData;
            return true;
        }

        public static bool SetStat(string pchName, float fData)
        {
            s_floats[pchName] = fData;
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            // In this stub an unknown name gives 0 and true, where Steamworks returns false.
            s_ints.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            s_floats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (s_achieved.Add(pchName))
                s_newlyAchieved.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_achieved.Contains(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Save();
            // Only UserAchievementStored_t is queued, once for each newly set achievement.
            // Steamworks also posts UserStatsStored_t after a store, and this stub never sends it.
            foreach (var name in s_newlyAchieved)
                SteamAPI.Queue(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
            s_newlyAchieved.Clear();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            s_ints.Clear();
            s_floats.Clear();
            if (bAchievementsToo)
            {
                s_achieved.Clear();
                s_newlyAchieved.Clear();
            }
            Save();
            return true;
        }

        // One entry a line, tab-separated: "int<TAB>name<TAB>value", "float<TAB>name<TAB>value", "achievement<TAB>name".
        internal static void Load()
        {
            s_ints.Clear();
            s_floats.Clear();
            s_achieved.Clear();
            s_newlyAchieved.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts[0] == "int")
                    s_ints[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    s_floats[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "achievement")
                    s_achieved.Add(parts[1]);
            }
        }

        private static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in s_ints)
                lines.Add("int\t" + pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
            foreach (var pair in s_floats)
                lines.Add("float\t" + pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
            foreach (var name in s_achieved)
                lines.Add("achievement\t" + name);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
