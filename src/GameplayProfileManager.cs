/*
 * Lets gameplay code read difficulty values through one component. Each property returns the
 * custom inspector value while useCustomProfile is set, and otherwise the matching field of
 * currentProfile. RefreshProfile picks the peaceful, easy, normal or hard asset from
 * GameplayManager's static level, once in Start and again on every level change callback. Awake
 * only sets the static instance that readers use.
 */
using UnityEngine;

/// <summary>
/// Maps the chosen difficulty to a DifficultyLevelAsset and exposes its values (or the custom ones,
/// while useCustomProfile is set) to gameplay code.
/// </summary>
public class GameplayProfileManager : MonoBehaviour
{
    [Header("Difficulty Levels")]
    public DifficultyLevelAsset peaceful;
    public DifficultyLevelAsset easy;
    public DifficultyLevelAsset normal;
    public DifficultyLevelAsset hard;

    [Header("Default Difficulty Level")]
    public DifficultyLevelAsset defaultProfile;
    /// <summary>
    /// Null until RefreshProfile runs, or when the asset for the chosen level is unassigned; the
    /// getter then falls back to defaultProfile.
    /// </summary>
    private DifficultyLevelAsset _currentProfile;

    [Space(10)]
    [Header("Custom Difficulty Level")]
    public bool useCustomProfile;
    [Header("Raid Settings")]
    public bool customBlockRaids;

    [Header("Player Stats")]
    public float customHungerTimeMultiplier = 1.0f;
    public float customOxygenTimeMultiplier = 1.0f;

    [Header("Fight Stats")]
    public float customDamageTakenMultiplier = 1.0f;
    public float customRaidTimeMultiplier = 1.0f;
    /// <summary>
    /// Defaults to 5, unlike the asset's 10, so switching on the custom profile without editing it
    /// changes spawn timing.
    /// </summary>
    public float customSpawnTime = 5.0f;

    public static GameplayProfileManager instance;

    public DifficultyLevelAsset currentProfile
    {
        get
        {
            // If defaultProfile is also null, the properties below throw when the custom profile
            // is off.
            if (_currentProfile == null)
            {
                return defaultProfile;
            }

            return _currentProfile;
        }
        set
        {
            _currentProfile = value;
        }
    }

    public float hungerTimeMultiplier
    {
        get
        {
            // Example: with useCustomProfile false and level Hard, this returns
            // hard.hungerTimeMultiplier; with it true, customHungerTimeMultiplier is returned
            // whatever the level.
            return useCustomProfile ? customHungerTimeMultiplier : currentProfile.hungerTimeMultiplier;
        }
    }

    public float oxygenTimeMultiplier
    {
        get
        {
            return useCustomProfile ? customOxygenTimeMultiplier : currentProfile.oxygenTimeMultiplier;
        }
    }

    public float damageTakenMultiplier
    {
        get
        {
            return useCustomProfile ? customDamageTakenMultiplier : currentProfile.damageTakenMultiplier;
        }
    }

    public float raidTimeMultiplier
    {
        get
        {
            return useCustomProfile ? customRaidTimeMultiplier : currentProfile.raidTimeMultiplier;
        }
    }

    public float spawnTime
    {
        get
        {
            return useCustomProfile ? customSpawnTime : currentProfile.spawnTime;
        }
    }

    public bool blockRaids
    {
        get
        {
            return useCustomProfile ? customBlockRaids : currentProfile.blockRaids;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Subscribing in Start relies on GameplayManager.instance being set in its Awake. A level
        // set before this subscription (a new or loaded game) is taken at once.
        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshProfile;
        RefreshProfile();
    }

    private void RefreshProfile()
    {
        // A level outside the four known values uses the normal asset.
        switch (GameplayManager.currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful: currentProfile = peaceful; break;
            case DifficultyLevel.Easy: currentProfile = easy; break;
            case DifficultyLevel.Normal: currentProfile = normal; break;
            case DifficultyLevel.Hard: currentProfile = hard; break;

            default: currentProfile = normal; break;
        }
    }
}
