using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Banner for a new or a completed quest; banners are shown one at a time in the order added.
/// </summary>
public class QuestNotification : MonoBehaviour
{
    [Header("Quest Window")]
    public GameObject window;
    public TextMeshProUGUI typeText;
    public TextMeshProUGUI questName;
    public float showTime = 4f;

    private List<QuestMessage> messages = new List<QuestMessage>();

    public static QuestNotification instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        window.SetActive(false);
    }

    public void AddMessage(QuestType type, Quest quest)
    {
        QuestMessage message = new QuestMessage();

        message.type = type;
        message.quest = quest;
        messages.Add(message);

        // Only the first queued banner starts the coroutine; it then works through the rest.
        if (messages.Count == 1)
        {
            StartCoroutine(ShowCoroutine());
        }
    }

    IEnumerator ShowCoroutine()
    {
        while (messages.Count > 0)
        {
            QuestMessage message = messages[0];

            if (message.type == QuestType.New)
            {
                typeText.text = LanguageManager.GetNotification("New Quest", 54);
            }
            else
            {
                typeText.text = LanguageManager.GetNotification("Quest Completed", 55);
            }

            questName.text = message.quest.GetName();
            window.SetActive(true);

            yield return new WaitForSeconds(showTime);

            window.SetActive(false);
            messages.RemoveAt(0);
        }
    }

    private class QuestMessage
    {
        public QuestType type;
        public Quest quest;
    }
}
