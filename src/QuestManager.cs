/*
 * Holds the quest list and the current quest, and drives the current quest window. Awake loads
 * every Quest asset under Resources/Quests sorted by id and clones each quest and its subquests,
 * so setting isDone changes the copies and not the assets. It then marks the earlier quests done
 * and starts at StartQuestId. QuestCheck does the progression and calls back into the window and
 * event methods here. The notification sound uses the player AudioSource fetched in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class QuestManager : MonoBehaviour
{
    public List<Quest> quests = new List<Quest>();
    /// <summary>
    /// One-based: 1 starts at quests[0], and 3 marks quests[0] and quests[1] done and starts at
    /// quests[2].
    /// </summary>
    public int StartQuestId = 1;
    public Quest currentQuest;

    [Header("Sounds")]
    public AudioClip questSound;

    [Header("Current Quest GUI")]
    public GameObject currentQuestMain;
    public TextMeshProUGUI questName;
    public TextMeshProUGUI subquestName;

    [Header("Quest Events")]
    public QuestEvent[] questEvents;

    private AudioSource audioSource;

    public static QuestManager instance;

    public Subquest CurrentSubquest
    {
        get
        {
            return QuestCheck.GetCurrentSubquest();
        }
    }

    public Quest GetCurrentQuest { get { return currentQuest; } }

    private void Awake()
    {
        instance = this;

        LoadQuests();
        StartFromQuest((StartQuestId - 1));
    }

    // Start is called before the first frame update
    void Start()
    {
        // QuestNotification plays through this source.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    private void LoadQuests()
    {
        var loaded = Resources.LoadAll("Quests", typeof(Quest)).Cast<Quest>().ToArray().OrderBy(x => x.id).ToArray();

        foreach (var q in loaded)
        {
            // The cloned quest still refers to the original subquest assets, which the loop below
            // replaces by index.
            Quest q_temp = Instantiate(q);

            for (int i = 0; i < q.subquests.Length; i++)
            {
                var sub_temp = Instantiate(q.subquests[i]);

                q_temp.subquests[i] = sub_temp;
            }

            quests.Add(q_temp);
        }
    }

    private void StartFromQuest(int id)
    {
        for (int i = 0; i < id; i++)
        {
            if (i < id)
            {
                quests[i].isDone = true;
            }
        }

        currentQuest = quests[id];

        QuestCheck.SetNewQuest();
    }

    public void QuestNotification()
    {
        audioSource.PlayOneShot(questSound);

        // "Quest Updated" and 8 are passed to LanguageManager.GetNotification as the text and id.
        AddNotification("Quest Updated", 8);
    }

    private void AddNotification(string text, int id)
    {
        Message message = new Message();

        message.text = LanguageManager.GetNotification(text, id);

        message.icon = Notification.instance.Quest;
        Notification.instance.messages.Add(message);
    }

    public void SetCurrentQuestWindow()
    {
        Subquest subquest = QuestCheck.GetCurrentSubquest();

        // No current quest, after all quests are done, hides the window.
        if (currentQuest == null)
        {
            currentQuestMain.SetActive(false);

            return;
        }

        questName.text = currentQuest.GetName(); // Quest name
        subquestName.text = subquest.GetName();  // Subquest name
        currentQuestMain.SetActive(true);
    }

    public void SetSubquestEvents(Subquest subquest)
    {
        foreach (string questEventName in subquest.events)
        {
            CheckEvent(questEventName);
        }
    }

    public void SetNpcPosition(Subquest subquest)
    {
        // Only an exact SubquestTalk moves or animates an NPC.
        if (subquest.GetType() != typeof(SubquestTalk))
        {
            return;
        }

        SubquestTalk sb = subquest as SubquestTalk;

        if (sb == null)
        {
            return;
        }

        if (sb.teleportTargetNPC != null)
        {
            QuestCheck.MoveNPC(sb);
        }

        if (!string.IsNullOrEmpty(sb.animationTrigger))
        {
            QuestCheck.SetAnimationNPC(sb);
        }
    }

    private void CheckEvent(string name)
    {
        // The first event with this name is activated. A missing name is logged and skipped.
        QuestEvent foundEvent = questEvents.Where(x => x.name == name).FirstOrDefault();

        if (foundEvent == null)
        {
            Debug.Log("Event " + name + " does not exist!");

            return;
        }

        foundEvent.gameEvent.SetActive(true);
    }
}

/// <summary>
/// Pairs a name listed in Subquest.events with the GameObject that CheckEvent activates.
/// </summary>
[System.Serializable]
public class QuestEvent
{
    public string name;
    public GameObject gameEvent;
}
