/*
 * Holds the level picked in the menu and tells listeners when it changes. SetDifficultyLevel
 * writes a localized "- name -" label to the bar text, then sets currentDifficultyLevel, whose
 * setter fires onMenuDifficultyLevelChangedCallback; RefreshPlatform, subscribed in Start,
 * recolors the platform's emission. difficultyLocked only swaps the open and closed lockpad
 * objects. Start opens the lock and sets the level to Normal, and each language change sets Normal
 * again, so the label is rebuilt in the new language.
 */
using UnityEngine;
using TMPro;

public class MenuDifficultyLevel : MonoBehaviour
{
    private DifficultyLevel _currentDifficultyLevel;
    private bool _difficultyLocked;

    public static MenuDifficultyLevel instance;
    /// <summary>
    /// Buttons and descriptions subscribe to this in their Start, and this class adds
    /// RefreshPlatform.
    /// </summary>
    public OnMenuDifficultyLevelChanged onMenuDifficultyLevelChangedCallback;

    [Header("Difficulty Level Bar")]
    public TextMeshProUGUI difficultyBarText;
    public MeshRenderer platformRenderer;
    public float intensity;

    public Color blue = Color.white;
    public Color green = Color.white;
    public Color yellow = Color.white;
    public Color red = Color.white;

    [Header("Difficulty Level Lockpad")]
    public GameObject lockpad_open;
    public GameObject lockpad_close;

    public DifficultyLevel currentDifficultyLevel
    {
        get
        {
            return _currentDifficultyLevel;
        }
        set
        {
            _currentDifficultyLevel = value;

            // Listeners fire even when the new value equals the old one.
            if(onMenuDifficultyLevelChangedCallback != null)
                onMenuDifficultyLevelChangedCallback.Invoke();
        }
    }

    public bool difficultyLocked
    {
        get
        {
            return _difficultyLocked;
        }
        set
        {
            _difficultyLocked = value;

            if(_difficultyLocked == true)
            {
                lockpad_close.SetActive(true);
                lockpad_open.SetActive(false);
            }
            else
            {
                lockpad_close.SetActive(false);
                lockpad_open.SetActive(true);
            }
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Set through the property so that the lockpad objects match the state from the start.
        difficultyLocked = false;

        // Runs before RefreshPlatform is subscribed, so the direct call below sets the first
        // platform color.
        SetDefaultDifficultyLevel();

        VideoSettings.instance.onLanguageChangedCallback += SetDefaultDifficultyLevel;

        onMenuDifficultyLevelChangedCallback += RefreshPlatform;
        RefreshPlatform();
    }

    private void RefreshPlatform()
    {
        switch(currentDifficultyLevel)
        {
            // Color times float scales all four channels; for example, Hard with intensity 2 sets
            // _EmissionColor to red with each channel doubled, alpha included.
            case DifficultyLevel.Peaceful: platformRenderer.material.SetVector("_EmissionColor", blue * intensity); break;
            case DifficultyLevel.Easy: platformRenderer.material.SetVector("_EmissionColor", green * intensity); break;
            case DifficultyLevel.Normal: platformRenderer.material.SetVector("_EmissionColor", yellow * intensity); break;
            case DifficultyLevel.Hard: platformRenderer.material.SetVector("_EmissionColor", red * intensity); break;

            default: platformRenderer.material.SetVector("_EmissionColor", yellow * intensity); break;
        }
    }

    private void SetDefaultDifficultyLevel()
    {
        SetDifficultyLevel(DifficultyLevel.Normal);
    }

    public void SetDifficultyLevel(DifficultyLevel difficultyLevel)
    {
        // A level outside the four cases keeps textID 0 for its label.
        int textID = 0;

        switch(difficultyLevel)
        {
            case DifficultyLevel.Peaceful: textID = 97; break;
            case DifficultyLevel.Easy: textID = 98; break;
            case DifficultyLevel.Normal: textID = 99; break;
            case DifficultyLevel.Hard: textID = 100; break;
        }

        string name = LanguageManager.GetLangText(textID, LangType.Menu);
        string barText = "- " + name + " -";

        // The label is written before the level, so listeners fired by the setter already see the
        // new text.
        difficultyBarText.text = barText;
        currentDifficultyLevel = difficultyLevel;
    }

    public delegate void OnMenuDifficultyLevelChanged();
}
