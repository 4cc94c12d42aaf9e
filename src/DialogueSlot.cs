/*
 * Holds the two text fields that JournalMenu fills for each dialogue line, with the speaker on top
 * and the sentence below.
 */
using TMPro;
using UnityEngine;

public class DialogueSlot : MonoBehaviour
{
    public TextMeshProUGUI topText;
    public TextMeshProUGUI bottomText;
}
