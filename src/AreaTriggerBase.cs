/*
 * Runs a base's raid countdown from its trigger volume. Every frame, timeToRaid is recomputed as
 * TargetAttackTime minus TimeInsideBase, truncated to whole seconds. TimeInsideBase grows only
 * while the player stands inside until the count drops below 180; after that, Update adds frame
 * time on its own. OnTriggerEnter activates the base on the first entry made with oxygen.
 * OnTriggerStay advances the time and drives the timer display and raid spawning. Leaving the
 * trigger, or a difficulty change that blocks raids, hides the timer. ConsoleManager.currentBase
 * points at this base between entry and exit.
 */
using UnityEngine;

public class AreaTriggerBase : AreaTrigger
{
    BuildingBase buildingBase;
    RaidSpawner raidSpawner;
    /// <summary>
    /// Whole seconds left; the int cast truncates, so 180.9 remaining seconds reads as 180.
    /// </summary>
    int timeToRaid;

    bool CanUpdateTime => IsBaseActive && !IsPeaceful && CanRaid;
    bool IsBaseActive => buildingBase.isActive;
    bool IsPeaceful => GameplayProfileManager.instance.blockRaids || buildingBase.noRaid;
    bool CanRaid => raidSpawner.raidSettings.CanRaid;
    /// <summary>
    /// An exact int match, so this holds for every frame in which the remaining time lies between
    /// 185 and 186 seconds.
    /// </summary>
    bool ShowNotification => timeToRaid == 185;
    bool ShowTimerNotification => timeToRaid <= 180f;
    /// <summary>
    /// At exactly 180 the timer already shows, but time still needs the player present; below 180
    /// the countdown runs by itself.
    /// </summary>
    bool AfterRaidNotification => timeToRaid < 180f;
    bool BeforeRaidNotification => timeToRaid >= 180f;

    void Start()
    {
        Initialization();
    }

    void Initialization()
    {
        buildingBase = GetComponentInChildren<BuildingBase>();
        raidSpawner = GetComponentInChildren<RaidSpawner>();
        timeToRaid = (int)(buildingBase.TargetAttackTime - buildingBase.TimeInsideBase);

        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshAfterDifficultyLevelChange;
    }

    void Update()
    {
        timeToRaid = (int)(buildingBase.TargetAttackTime - buildingBase.TimeInsideBase);

        // Example: TargetAttackTime 300 and TimeInsideBase 120.5 give 179, so from then on time
        // grows every frame whether or not the player is inside or raids are blocked.
        if (AfterRaidNotification)
        {
            buildingBase.TimeInsideBase += Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // This is set before the marker and oxygen checks, so the console gets this base on any
        // entry.
        ConsoleManager.instance.currentBase = buildingBase;

        if (mapMarker == null) return;

        // Without oxygen nothing is activated, and a later entry tries again.
        if (!Oxygen.instance.hasOxygen())
        {
            Debug.Log("BRAK TLENU!");
            return;
        }

        if (mapMarker.IsActive) return;

        AchievementSystem.UnlockAchievement(Achievement.ACH_FIRST_BASE);
        // This runs once per base: after the marker is set active, the check above returns early
        // on every later entry.
        buildingBase.ActiveBase();
        mapMarker.IsActive = true;
    }

    void OnTriggerStay(Collider other)
    {
        // Runs every physics step while a collider stays inside; a missing or non-base marker
        // skips all raid handling.
        if (mapMarker == null || !mapMarker.IsBase) return;

        if (CanUpdateTime)
        {
            // Only the player's own collider adds time, so it runs once per step however many
            // colliders (held items, enemies) stand inside.
            if (BeforeRaidNotification && other.gameObject == PlayerController.instance.gameObject)
            {
                buildingBase.TimeInsideBase += Time.deltaTime;
            }

            if (ShowNotification)
            {
                buildingBase.ShowAttackNotification = true;
            }

            if (ShowTimerNotification)
            {
                BaseNotification.instance.ShowTime(buildingBase, timeToRaid);
            }
            else
            {
                BaseNotification.instance.HideTime();
            }
        }

        // Queued enemies are spawned on each stay call, for each collider inside, regardless of
        // the countdown state.
        if (buildingBase.RaidSpawner.enemiesQueue.Count > 0)
        {
            raidSpawner.IsSpawning = true;
            buildingBase.RaidSpawner.SpawnFromQueue();
        }

        // HANDLE STOP
        if (raidSpawner.IsSpawning && raidSpawner.CurrentEnemiesAmount == 0)
        {
            // The flag is cleared once no spawned enemies remain alive.
            raidSpawner.IsSpawning = false;
        }
    }

    void RefreshAfterDifficultyLevelChange()
    {
        // When raids are blocked, CanUpdateTime is false and OnTriggerStay stops calling ShowTime
        // or HideTime, so the timer is hidden here instead.
        if (GameplayProfileManager.instance.blockRaids)
        {
            BaseNotification.instance.HideTime();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // This runs for any collider that leaves, not only the player.
        BaseNotification.instance.HideTime();
        ConsoleManager.instance.currentBase = null;
    }
}
