/*
 * Holds the game-wide difficulty level in a static field and keeps a TMP dropdown in step with it.
 * Setting currentDifficultyLevel writes the dropdown and fires OnDifficultyLevelChangeCallback
 * through the instance. SetDifficultyLevel goes the other way, mapping dropdown index 0 to 3 to
 * Peaceful, Easy, Normal or Hard. isLocked and playerName are static values that other classes,
 * such as DifficultyLevelButton, read.
 */
using UnityEngine;
using TMPro;

public class GameplayManager : MonoBehaviour
{
    private static DifficultyLevel _currentDifficultyLevel = DifficultyLevel.Normal;

    public TMP_Dropdown difficultyLevelDropdown;

    public static GameplayManager instance;
    public OnDifficultyLevelChange OnDifficultyLevelChangeCallback;

    public static bool isLocked = false;
    public static string playerName = "ScrapGuy";


    public static DifficultyLevel currentDifficultyLevel {
        get
        {
            return _currentDifficultyLevel;
        }
        set
        {
            _currentDifficultyLevel = value;
            // A value set while no instance exists is still stored; RefreshDifficultyLevel returns
            // early, and Start pushes the value to the dropdown later.
            RefreshDifficultyLevel();
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Makes a level set before this scene loaded reach the dropdown and any listeners already
        // subscribed.
        RefreshDifficultyLevel();
        ReadDifficultyLevel();
    }

    public static void RefreshDifficultyLevel()
    {
        if (instance == null) return;

        instance.ReadDifficultyLevel();
        if (instance.OnDifficultyLevelChangeCallback != null)
            instance.OnDifficultyLevelChangeCallback.Invoke();
    }

    private void ReadDifficultyLevel()
    {
        int value = 0;

        switch (currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful: value = 0; break;
            case DifficultyLevel.Easy: value = 1; break;
            case DifficultyLevel.Normal: value = 2; break;
            case DifficultyLevel.Hard: value = 3; break;
            default: value = 2; break;
        }

        // SetValueWithoutNotify keeps this write from firing the dropdown's onValueChanged
        // listeners.
        difficultyLevelDropdown.SetValueWithoutNotify(value);
    }

    public void SetDifficultyLevel()
    {
        // Any index outside 0 to 3 falls back to Normal; for example, index 3 gives Hard, and the
        // setter then refreshes the dropdown and fires the callback.
        switch (difficultyLevelDropdown.value)
        {
            case 0: currentDifficultyLevel = DifficultyLevel.Peaceful; break;
            case 1: currentDifficultyLevel = DifficultyLevel.Easy; break;
            case 2: currentDifficultyLevel = DifficultyLevel.Normal; break;
            case 3: currentDifficultyLevel = DifficultyLevel.Hard; break;

            default: currentDifficultyLevel = DifficultyLevel.Normal; break;
        }
    }

    public delegate void OnDifficultyLevelChange();
}
