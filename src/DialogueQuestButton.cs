/*
 * Clicking switches the journal to its dialogue window for the quest JournalMenu currently has
 * selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DialogueQuestButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        JournalMenu.instance.GenerateDialoguesWindow();
    }
}
