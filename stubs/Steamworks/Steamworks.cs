// Stand-in for the Steamworks.NET store SDK: no store runs here. The SDK starts, the achievements
// the game sets are kept here and written to the log, and the store's language is a setting.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            UnityEngine.Debug.Log("Steam stand-in started");
            return true;
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly HashSet<string> pending = new HashSet<string>();

        static SteamUserStats()
        {
            UnityEngine.StandIn.OnReset += () => achieved.Clear();
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            pending.Add(pchName);
            return true;
        }

        /// <summary>Makes the achievements set since the last call stored ones.</summary>
        public static bool StoreStats()
        {
            foreach (var name in pending)
                if (achieved.Add(name)) UnityEngine.Debug.Log("Steam stand-in stored achievement " + name);
            pending.Clear();
            return true;
        }
    }

    public static class SteamUtils
    {
        /// <summary>A setting: the environment variable STEAM_LANGUAGE (default "english").</summary>
        public static string GetSteamUILanguage() => Environment.GetEnvironmentVariable("STEAM_LANGUAGE") ?? "english";
    }
}
