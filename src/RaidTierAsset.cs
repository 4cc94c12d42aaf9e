/*
 * Asset for one raid tier. Active is true when either the day or the current quest reaches this
 * tier's minimum, GetEnemiesAmount says how many enemies a raid of this tier queues, and
 * GetRandomEnemy picks a pool tag from enemies. When the console's current base asks for certain
 * enemies, its fixed amount replaces the count based on the day.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Raid Tier", menuName = "Gameplay/RaidTier")]
public class RaidTierAsset : ScriptableObject
{
    [Header("Activation Settings")]
    public int minDayToActiveTier = 1;

    public Quest minQuestToActiveTier;

    [Header("Tier Settings")]
    public int minEnemiesAmount = 1;
    public int maxEnemiesAmount = 10;

    public string[] enemies;

    public bool Active
    {
        get { return HasGoodDay || HasGoodQuest; }
    }

    public int GetEnemiesAmount
    {
        get { return CalculateEnemiesAmount(); }
    }

    public string GetRandomEnemy
    {
        get { return FindRandomEnemy();  }
    }

    private bool HasGoodQuest
    {
        get { return CheckQuest(); }
    }

    private bool HasGoodDay
    {
        get { return CheckDay(); }
    }

    private bool IsUsingConsole
    {
        get { return CheckConsole(); }
    }

    private int CalculateEnemiesAmount()
    {
        if (IsUsingConsole)
        {
            return GetCertainEnemiesAmount;
        }

        // Adds one enemy per day past the tier's start day, clamped to the min–max range; e.g. day
        // 7 with start day 1 and range 1–10 gives 6, while day 1 gives 0, raised to 1.
        return Mathf.Clamp(DayNightCycle.instance.day - minDayToActiveTier, minEnemiesAmount, maxEnemiesAmount);
    }

    private string FindRandomEnemy()
    {
        if (enemies.Length == 0)
        {
            // An empty enemies array falls back to this single tag.
            return "EnemyRaid";
        }

        int index = Random.Range(0, enemies.Length);

        return enemies[index];
    }

    private bool CheckQuest()
    {
        // A missing current quest or threshold quest means this condition fails.
        if (QuestManager.instance.GetCurrentQuest == null || minQuestToActiveTier == null)
        {
            return false;
        }

        return QuestManager.instance.GetCurrentQuest.id >= minQuestToActiveTier.id;
    }

    private bool CheckDay()
    {
        if (DayNightCycle.instance == null)
        {
            return false;
        }

        return DayNightCycle.instance.day >= minDayToActiveTier;
    }

    private bool CheckConsole()
    {
        // If the console or its current base is missing, the fixed-amount override is off.
        if (ConsoleManager.instance == null)
        {
            return false;
        }

        if (ConsoleManager.instance.currentBase == null)
        {
            return false;
        }

        return ConsoleManager.instance.currentBase.UseCertainEnemies;
    }

    private int GetCertainEnemiesAmount { get { return ConsoleManager.instance.currentBase.EnemiesAmount; } }
}
