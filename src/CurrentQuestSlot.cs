/*
 * Shows the journal's current quest as a text label that highlights and plays a sound on hover.
 * Clicking it opens that quest in JournalMenu, while an empty slot only highlights. Sounds play
 * through the player's AudioSource, which is found in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class CurrentQuestSlot : MonoBehaviour, 
    IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    private Quest _quest;
    /// <summary>
    /// Assigning a quest refreshes the label at once, so questName must already be set when
    /// JournalMenu assigns a quest.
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

    private void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    private void SetName()
    {
        if (quest != null)
        {
            questName.text = _quest.GetName();
        }
        else
        {
            // A null quest is shown as "-".
            questName.text = "-";
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        questName.color = selectedColor;

        if (selectSound != null)
        {
            // audioSource is found only in Start, so a hover before Start would have no source to
            // play through.
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        questName.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click leaves the highlight colour on; only OnPointerExit restores normalColor.
        questName.color = selectedColor;

        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }

        // With no current quest, the click only highlights and plays the sound.
        if (quest != null)
        {
            JournalMenu.instance.SetQuestWindow(quest);
        }
    }
}
