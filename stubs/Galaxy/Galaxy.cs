// Stand-in for the GOG Galaxy store SDK: no store runs here. The SDK starts and the achievements
// the game sets are kept here and written to the log.
using System.Collections.Generic;

namespace Galaxy.Api
{
    public class InitParams
    {
        public InitParams(string clientID, string clientSecret) { }
    }

    public class IStats
    {
        readonly HashSet<string> achieved = new HashSet<string>();

        public void SetAchievement(string name)
        {
            if (achieved.Add(name)) UnityEngine.Debug.Log("GOG stand-in set achievement " + name);
        }

        public void GetAchievement(string name, ref bool unlocked, ref uint unlockTime)
        {
            unlocked = achieved.Contains(name);
        }

        public void StoreStatsAndAchievements() { }
    }

    public static class GalaxyInstance
    {
        static IStats stats;

        public static void Init(InitParams initParams)
        {
            stats = new IStats();
            UnityEngine.Debug.Log("GOG stand-in started");
        }

        public static IStats Stats() => stats;
    }
}
