using UnityEngine;

/// <summary>
/// The old tutorial: shows a help window by name, once when it has a special id.
/// </summary>
public class TutorialNotification : MonoBehaviour
{
    public static TutorialNotification instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string name)
    {
        HelpNotification help = HelpNotification.instance;

        foreach (var message in help.helpMessages)
        {
            if (message.name != name)
            {
                continue;
            }

            if (message.useSpecialID)
            {
                if (help.displayedMessages.Contains(message.id))
                {
                    return;
                }

                help.displayedMessages.Add(message.id);
            }

            message.window.SetActive(true);
            return;
        }
    }
}
