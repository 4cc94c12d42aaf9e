/*
 * Decides, each time ActiveRaid is called, whether a boss raid starts on the current DayNightCycle
 * day, and records that day so the next raid waits at least daysToRaid days.
 */
using UnityEngine;

public class BossRaidManager : MonoBehaviour
{
    [Header("Boss Raid Settings")]
    public int minDaysAmount = 2;
    public int daysToRaid = 2;

    private int? lastAttack;
    private DayNightCycle dayNightCycle;

    // INSTANCE
    public static BossRaidManager instance;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        lastAttack = null;
        dayNightCycle = DayNightCycle.instance;
    }

    /// <summary>
    /// A true result also records today as the last attack, so a second call on the same day
    /// returns false whenever daysToRaid is above zero.
    /// </summary>
    public bool ActiveRaid()
    {
        if (CheckRaid())
        {
            lastAttack = dayNightCycle.day;
            return true;
        }

        return false;
    }

    private bool CheckRaid()
    {
        // The check is a strict greater-than: with minDaysAmount 2, day 2 fails and day 3 passes.
        bool check1 = dayNightCycle.day > minDaysAmount;
        bool check2 = CanAttack();

        if (check1 && check2)
        {
            return true;
        }

        return false;
    }

    private bool CanAttack()
    {
        // Null means no raid has happened yet, so only the minimum-day rule applies.
        if (lastAttack == null)
        { return true; }

        // Worked example with the defaults: a raid on day 3 blocks day 4, since 4 - 3 = 1 < 2, and
        // allows day 5.
        if (dayNightCycle.day - (int)lastAttack >= daysToRaid)
        {
            return true;
        }

        return false;
    }
}
