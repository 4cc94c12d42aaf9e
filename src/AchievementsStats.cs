/*
 * Keeps counters for gameplay actions and requests an achievement unlock whenever a counter is set
 * to a value at or above one of its thresholds. Each setter rechecks every threshold on every
 * write, so unlock calls repeat for achievements already earned. Setting one large value, such as
 * 120 cut trees, requests every tier it passes. Other code reaches the counters through the static
 * instance set in Awake. GetStatsData and LoadStatsData copy the counters to and from StatsData,
 * and loading goes through the setters, so saved progress requests its unlocks again.
 */
using UnityEngine;

public class AchievementsStats : MonoBehaviour
{
    int _cutTrees = 0;
    public int CutTrees
    {
        get
        {
            return _cutTrees;
        }
        set
        {
            _cutTrees = value;

            // Thresholds are checked from highest to lowest and none returns early: with a value
            // of 60, the 100 check fails and both the 50 and 20 achievements are requested.
            if (_cutTrees >= 100)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_CUT_100_TREES);
            }
            if (_cutTrees >= 50)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_CUT_50_TREES);
            }
            if (_cutTrees >= 20)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_CUT_20_TREES);
            }
        }
    }

    int _dugTrees = 0;
    public int DugTrees
    {
        get
        {
            return _dugTrees;
        }
        set
        {
            // Any assigned value is stored as given, including a lower one; only the threshold
            // check reacts to it.
            _dugTrees = value;

            if (_dugTrees >= 10)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_10_DIG);
            }
        }
    }

    int _dugTreasures = 0;
    public int DugTreasures
    {
        get
        {
            return _dugTreasures;
        }
        set
        {
            _dugTreasures = value;

            if (_dugTreasures >= 10)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_FIND_10_TREASURES);
            }
        }
    }

    int _collectedMushrooms = 0;
    public int CollectedMushrooms
    {
        get
        {
            return _collectedMushrooms;
        }
        set
        {
            _collectedMushrooms = value;

            if (_collectedMushrooms >= 10)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_10_MUSHROOMS);
            }
        }
    }

    int _collectedScrap = 0;
    public int CollectedScrap
    {
        get
        {
            return _collectedScrap;
        }
        set
        {
            _collectedScrap = value;

            // Scrap and electroscrap use tiers of 50 and 100: a write of 75 requests only the 50
            // achievement, and 100 or more requests both.
            if (_collectedScrap >= 100)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_100_SCRAP);
            }
            if (_collectedScrap >= 50)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_50_SCRAP);
            }
        }
    }

    int _collectedElectroscrap = 0;
    public int CollectedElectroscrap
    {
        get
        {
            return _collectedElectroscrap;
        }
        set
        {
            _collectedElectroscrap = value;

            if (_collectedElectroscrap >= 100)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_100_ELECTROSCRAP);
            }
            if (_collectedElectroscrap >= 50)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_50_ELECTROSCRAP);
            }
        }
    }

    int _collectedHerbs = 0;
    public int CollectedHerbs
    {
        get
        {
            return _collectedHerbs;
        }
        set
        {
            _collectedHerbs = value;

            if (_collectedHerbs >= 10)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_10_HERBS);
            }
        }
    }

    int _destroyedRobots = 0;
    public int DestroyedRobots
    {
        get
        {
            return _destroyedRobots;
        }
        set
        {
            _destroyedRobots = value;

            // Kill tiers are 20, 50 and 100; a value of exactly 20 requests only ACH_KILL_20.
            if (_destroyedRobots >= 100)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_KILL_100);
            }
            if (_destroyedRobots >= 50)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_KILL_50);
            }
            if (_destroyedRobots >= 20)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_KILL_20);
            }
        }
    }

    int _survivedDays = 0;
    public int SurvivedDays
    {
        get
        {
            return _survivedDays;
        }
        set
        {
            _survivedDays = value;

            // Survival tiers are 10, 20 and 40 days; setting 25 requests both the 20 and 10 day
            // achievements.
            if (_survivedDays >= 40)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_SURVIVE_40_DAYS);
            }
            if (_survivedDays >= 20)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_SURVIVE_20_DAYS);
            }
            if (_survivedDays >= 10)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_SURVIVE_10_DAYS);
            }
        }
    }

    /// <summary>
    /// Awake sets this to the most recently awoken instance, so it is null until an
    /// AchievementsStats component has awoken.
    /// </summary>
    public static AchievementsStats instance;

    void Awake() {
        instance = this;
    }

    public StatsData GetStatsData()
    {
        // The ints are copied by value, so later counter changes don't alter the returned
        // StatsData.
        var stats = new StatsData()
        {
            cutTrees = CutTrees,
            dugTrees = DugTrees,
            collectedScrap = CollectedScrap,
            collectedElectroscrap = CollectedElectroscrap,
            collectedMushrooms = CollectedMushrooms,
            collectedHerbs = CollectedHerbs,
            destroyedRobots = DestroyedRobots,
            dugTreasures = DugTreasures,
        };

        return stats;
    }

    public void LoadStatsData(StatsData data)
    {
        // While blocked the whole load is skipped, not just the unlocks, so the counters keep
        // their current values (zero on a fresh component) and GetStatsData then returns those.
        if (AchievementSystem.BlockAchievements)
        {
            return;
        }

        // Assigning through the properties rather than the backing fields makes each loaded count
        // run its threshold checks.
        CutTrees = data.cutTrees;
        DugTrees = data.dugTrees;
        CollectedScrap = data.collectedScrap;
        CollectedElectroscrap = data.collectedElectroscrap;
        CollectedMushrooms = data.collectedMushrooms;
        CollectedHerbs = data.collectedHerbs;
        DestroyedRobots = data.destroyedRobots;
        DugTreasures = data.dugTreasures;
    }
}
