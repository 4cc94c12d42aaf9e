/*
 * Shows one subquest in the journal as its name plus one of two icons. Setting subquest refreshes
 * the slot at once, enabling the done icon for finished subquests and the current icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SubquestMenuSlot : MonoBehaviour
{
    private Subquest _subquest;
    public Subquest subquest 
    { 
        get { return _subquest; }
        set
        {
            _subquest = value;
            // The refresh runs on assignment, so the text and icon fields must be wired before
            // JournalMenu sets the subquest.
            SetName();
        }
    }

    public TextMeshProUGUI subquestName;
    public Image doneIcon;
    public Image currentIcon;

    void Start()
    {
        
    }

    private void SetName()
    {
        subquestName.text = _subquest.GetName();

        // Exactly one icon is enabled in either branch, so a slot that gets reused never shows
        // both.
        if (subquest.isDone)
        {
            doneIcon.enabled = true;
            currentIcon.enabled = false;
        }
        else
        {
            doneIcon.enabled = false;
            currentIcon.enabled = true;
        }
    }
}
