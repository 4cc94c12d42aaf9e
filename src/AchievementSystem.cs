/*
 * Routes an achievement unlock to the store SDK chosen by GameInfoManager.Platform, after checking
 * the global and editor-only block flags. The enum member's name is the key passed to every
 * platform, so enum names serve as the store achievement IDs. Exceptions thrown inside a platform
 * call are caught and logged, never passed back to gameplay callers.
 */
using System;
using Galaxy.Api;
using Steamworks;
using UnityEngine;

public static class AchievementSystem
{
    // Properties
    //==============================================
    public static bool BlockAchievements
    {
        get
        {
            // True when achievements are blocked globally, or when running in the editor with the
            // editor-only flag set; UnlockAchievement and AchievementsStats.LoadStatsData both
            // check it.
            return GameInfoManager.BlockAchievements || BlockAchievementsInEditor;
        }
    }

    static bool BlockAchievementsInEditor
    {
        get
        {
            return Application.isEditor && GameInfoManager.BlockAchievementsInEditor;
        }
    }

    // Public method to unlock an achievement
    // =============================================
    public static void UnlockAchievement(Achievement achievement)
    {
        // Enum.GetName returns null for a value that has no matching enum member.
        string achievementName = GetAchievementName(achievement);

        if (BlockAchievements) {
            return;
        }

        try
        {
            // A platform with no case here unlocks nothing but still reaches the success log
            // below.
            switch (GameInfoManager.Platform)
            {
                case GamePlatform.STEAM:
                    UnlockSteamAchievement(achievementName);
                    break;
                case GamePlatform.GOG:
                    UnlockGOGAchievement(achievementName);
                    break;
                case GamePlatform.EPIC:
                    UnlockEpicAchievement(achievementName);
                    break;
            }

            Debug.Log("ACHIEVEMENT UNLOCKED: " + achievementName);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    static void UnlockSteamAchievement(string apiKey)
    {
        // If the Steam API isn't initialized the unlock is dropped, not queued.
        if (!SteamManager.Initialized)
        {
            return;
        }

        // SetAchievement changes the local stats; StoreStats then uploads them.
        SteamUserStats.SetAchievement(apiKey);
        SteamUserStats.StoreStats();
    }

    static void UnlockGOGAchievement(string apiKey)
    {
        if (!GogManager.Instance.GalaxyFullyInitialized)
        {
            return;
        }

        GogManager.Instance.GogAchievements.SetAchievement(apiKey);
    }

    static void UnlockEpicAchievement(string apiKey)
    {
        Debug.Log("EPIC ACHIEVEMENT UNLOCKED: " + apiKey);
    }

    static string GetAchievementName(Achievement achievement)
    {
        return Enum.GetName(typeof(Achievement), achievement);
    }
}
