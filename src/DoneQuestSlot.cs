/*
 * Shows one finished quest in the journal's done list, with the same hover colour and sound
 * behaviour as the current quest slot. Clicking opens the quest in JournalMenu. Its quest is
 * assigned by JournalMenu right after the slot is instantiated, and that assignment sets the
 * label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class DoneQuestSlot : MonoBehaviour,
    IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    // COLORS --------------------------
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    // TEXT ----------------------------
    public TextMeshProUGUI questName;

    // AUDIO SOURCE --------------------
    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    private AudioSource audioSource;

    // QUEST ---------------------------
    private Quest _quest;
    /// <summary>
    /// Unlike CurrentQuestSlot, there is no "-" fallback, so any quest assigned here must be
    /// non-null, or GetName throws.
    /// </summary>
    public Quest quest
    {
        get { return _quest; }
        set
        {
            _quest = value;
            SetName();
        }
    }

    private void Start()
    {
        // The slot uses the player's AudioSource instead of its own, so hover and click sounds
        // come from the player object.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    private void SetName()
    {
        questName.text = _quest.GetName();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        questName.color = selectedColor;

        if (selectSound != null)
        {
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        questName.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The selected colour stays after the click until the pointer leaves.
        questName.color = selectedColor;

        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }

        // The stored quest is passed on as is, and SetQuestWindow reads its name and subquests.
        JournalMenu.instance.SetQuestWindow(quest);
    }
}
