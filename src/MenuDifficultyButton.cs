/*
 * One clickable difficulty option in the menu. Hovering highlights its border, shows its hint and
 * plays a select sound. Clicking plays a click sound and sets MenuDifficultyLevel to this button's
 * level, unless isLocked is set, in which case only the locked sound plays. Its icon color follows
 * the menu's current level through the change callback subscribed in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class MenuDifficultyButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Difficulty Settings")]
    public DifficultyLevel difficultyLevel;
    public bool isLocked;

    [Header("Graphic Settings")]
    public Image border;
    [Space(10)]
    public Image icon;

    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;
    public Color normalColorIcon = Color.white;
    public Color selectedColorIcon = Color.white;

    [Header("Hint Settings")]
    public GameObject hint;
    public TextMeshProUGUI hintText;

    [Header("Sound Settings")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    public AudioClip lockedSound;
    public AudioSource audioSource;

    private void Start()
    {
        // Needs MenuDifficultyLevel's Awake to have run; after that, each subscribed button
        // recolors on every level change, so only the chosen one shows the selected icon color.
        MenuDifficultyLevel.instance.onMenuDifficultyLevelChangedCallback += Refresh;
        Refresh();
    }

    private void OnEnable()
    {
        // The border starts plain on each enable, whatever hover state was left before.
        border.color = normalColor;
    }

    private void Refresh()
    {
        if (MenuDifficultyLevel.instance.currentDifficultyLevel == difficultyLevel)
        {
            icon.color = selectedColorIcon;
        }
        else
        {
            icon.color = normalColorIcon;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // This is the button's own inspector flag, not MenuDifficultyLevel.difficultyLocked.
        if (isLocked)
        {
            audioSource.PlayOneShot(lockedSound, 0.4f);
            return;
        }

        audioSource.PlayOneShot(clickSound);

        MenuDifficultyLevel.instance.SetDifficultyLevel(difficultyLevel);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;
        hint.SetActive(true);

        audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        hint.SetActive(false);
    }
}
