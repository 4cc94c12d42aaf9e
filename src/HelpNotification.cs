using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The old help windows, and the ids of the "show once" tutorial messages already displayed, which
/// the tutorial uses too and the save keeps.
/// </summary>
public class HelpNotification : MonoBehaviour
{
    [Header("Help Windows")]
    public List<TutorialManager.TutorialMessage> helpMessages = new List<TutorialManager.TutorialMessage>();

    public List<int> displayedMessages = new List<int>();

    public static HelpNotification instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hides the windows already displayed in the loaded game.
    /// </summary>
    public void HideDisplayedMessages()
    {
        foreach (var item in helpMessages)
        {
            if (item.useSpecialID && displayedMessages.Contains(item.id))
            {
                item.window.SetActive(false);
            }
        }
    }
}
