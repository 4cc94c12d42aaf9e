using Galaxy.Api;

/// <summary>
/// Sets GOG achievements by their API key and stores them at once.
/// </summary>
public class GogAchievements
{
    public void SetAchievement(string apiKey)
    {
        GalaxyInstance.Stats().SetAchievement(apiKey);
        GalaxyInstance.Stats().StoreStatsAndAchievements();
    }
}
