// Stand-in for the Steam client library (Steamworks), written from the game's calls: no real Steam.
// One signed-in user and one app; achievements and stats live in memory and any name is accepted.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName() => "Player";
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(76561197960265729UL);
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() => new AppId_t(480);
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();
        private static readonly Dictionary<string, (double count, double length)> rates =
            new Dictionary<string, (double, double)>();

        // How many times StoreStats was called; tests read it.
        public static int StoreCount { get; private set; }

        internal static void Clear()
        {
            achieved.Clear(); intStats.Clear(); floatStats.Clear(); rates.Clear(); StoreCount = 0;
        }

        // Answered by a UserStatsReceived_t on a later SteamAPI.RunCallbacks.
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.initialized) return false;
            SteamAPI.Post(new UserStatsReceived_t
            {
                m_nGameID = (ulong)new CGameID(SteamUtils.GetAppID()),
                m_eResult = EResult.k_EResultOK,
            });
            return true;
        }

        public static bool GetAchievement(string name, out bool achievedNow)
        {
            achievedNow = achieved.Contains(name);
            return true;
        }

        public static bool SetAchievement(string name) { achieved.Add(name); return true; }

        public static string GetAchievementDisplayAttribute(string name, string key) => key == "name" ? name : "";

        public static bool GetStat(string name, out int data) { intStats.TryGetValue(name, out data); return true; }
        public static bool GetStat(string name, out float data) { floatStats.TryGetValue(name, out data); return true; }
        public static bool SetStat(string name, int data) { intStats[name] = data; return true; }
        public static bool SetStat(string name, float data) { floatStats[name] = data; return true; }

        // Keeps the totals and sets the float stat to count per unit of length over all sessions.
        public static bool UpdateAvgRateStat(string name, float countThisSession, double sessionLength)
        {
            rates.TryGetValue(name, out var t);
            t = (t.count + countThisSession, t.length + sessionLength);
            rates[name] = t;
            if (t.length > 0) floatStats[name] = (float)(t.count / t.length);
            return true;
        }

        public static bool StoreStats() { StoreCount++; return true; }
    }
}
