/*
 * Asset that decides when raids may start and which tier applies. CanRaid is true once either the
 * day counter or the current quest id reaches its minimum, and CurrentRaidTier returns the last
 * active entry in raidTiers. Every property read recomputes these checks.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Raid Settings", menuName = "Gameplay/RaidSettings")]
public class RaidSettings : ScriptableObject
{
    [Header("Main Settings")]
    public int minDayToStartRaid = 1;

    public Quest minQuestToStartRaid;

    public RaidTierAsset[] raidTiers;

    public bool CanRaid
    {
        get { return HasGoodDay || HasGoodQuest; }
    }

    public RaidTierAsset CurrentRaidTier
    {
        get { return CheckRaidEnemyTier(); }
    }

    private bool HasGoodQuest
    {
        get { return CheckQuest(); }
    }

    private bool HasGoodDay
    {
        get { return CheckDay(); }
    }

    private RaidTierAsset CheckRaidEnemyTier()
    {
        // Scanning from the end makes later entries win; e.g. with tiers 0 and 1 both active, tier
        // 1 is returned.
        for (int i = raidTiers.Length - 1; i >= 0; i--)
        {
            if (raidTiers[i].Active)
            {
                return raidTiers[i];
            }
        }

        Debug.Log("BRAK RAID TIER ASSETU!");

        return null;
    }

    private bool CheckQuest()
    {
        // A missing current quest or a missing threshold quest counts as not met.
        if (QuestManager.instance.GetCurrentQuest == null || minQuestToStartRaid == null)
        {
            return false;
        }

        return QuestManager.instance.GetCurrentQuest.id >= minQuestToStartRaid.id;
    }

    private bool CheckDay()
    {
        // Without a day cycle, the day condition fails.
        if (DayNightCycle.instance == null)
        {
            return false;
        }

        return DayNightCycle.instance.day >= minDayToStartRaid;
    }
}
