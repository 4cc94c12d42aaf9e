/// <summary>
/// Fixed build-wide constants that other code reads.
/// </summary>
public static class GameInfoManager 
{
    public static string GameVersion
    {
        get
        {
            return "1.0.30";

        }
    }

    public static bool BlockAchievements
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true, so achievements are blocked in the editor even though BlockAchievements is
    /// false.
    /// </summary>
    public static bool BlockAchievementsInEditor
    {
        get
        {
            return true;
        }
    }

    public static GamePlatform Platform
    {
        get
        {
#if GOG
            return GamePlatform.GOG;
#else
            return GamePlatform.STEAM;
#endif
        }
    }
}
