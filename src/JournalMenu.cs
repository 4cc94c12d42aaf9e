/*
 * Builds the quest journal. Active resets to the main window, refills the current quest slot, the
 * reversed done-quest list and the quest item list, and then opens the current quest, or the first
 * quest if there is none. SetQuestWindow sets selectedQuest, which ShowDialogueButton,
 * SetQuestDialogues and CloseDialogues then read, so those need SetQuestWindow to have run first.
 * Each list is rebuilt by running AllObjects.DestroyInsideParent on its parent and then
 * instantiating one prefab per entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class JournalMenu : MonoBehaviour
{
    [Header("Current Quest")]
    public GameObject currentQuest;

    [Header("Windows")]
    public GameObject mainWindow;
    public GameObject dialoguesWindow;

    [Header("Done Quests")]
    public Transform DoneQuestsParent;
    public GameObject doneSlotPrefab;

    [Header("Selected Quest")]
    public TextMeshProUGUI selectedQuestName;
    public Transform subquestParent;
    public GameObject subquestSlotPrefab;

    [Header("Quest Items")]
    public Transform itemsParent;
    public GameObject itemSlotPrefab;

    [Header("Dialogues Menu")]
    public Transform dialogueParent;
    public GameObject dialogueSlotPrefab;
    public GameObject separatorPrefab;
    public GameObject dialogueButton;

    public Color playerColor = Color.white;
    public Color npcColor = Color.white;

    private QuestManager questManager;
    /// <summary>
    /// Set only by SetQuestWindow, and used by the dialogue button and the dialogue window.
    /// </summary>
    private Quest selectedQuest;

    // INSTANCE
    public static JournalMenu instance;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        questManager = QuestManager.instance;
    }

    public void Active()
    {
        mainWindow.SetActive(true);
        dialoguesWindow.SetActive(false);

        GenearteQuestMenu();
        GenerateItemsMenu();

        if (questManager.currentQuest != null)
        {
            SetQuestWindow(questManager.currentQuest);
            return;
        }

        // This fallback indexes quests[0], so the quest list must not be empty when no current
        // quest exists.
        SetQuestWindow(questManager.quests[0]);
    }


    private void GenearteQuestMenu()
    {
        // A null current quest is passed through, and the slot shows it as "-".
        currentQuest.GetComponent<CurrentQuestSlot>().quest = questManager.currentQuest;

        Quest[] answer = QuestCheck.GetDoneQuests();
        // The done quests are listed in the reverse of the order GetDoneQuests returns, so [A, B,
        // C] appears as C, B, A.
        System.Array.Reverse(answer);

        AllObjects.DestroyInsideParent(DoneQuestsParent);
        foreach (Quest quest in answer)
        {

            GameObject go = Instantiate(doneSlotPrefab, DoneQuestsParent);
            go.GetComponent<DoneQuestSlot>().quest = quest;
        }
    }

    public void SetQuestWindow(Quest quest)
    {
        mainWindow.SetActive(true);
        dialoguesWindow.SetActive(false);

        selectedQuest = quest;

        // The quest must be non-null, since its name and subquests are read directly.
        selectedQuestName.text = quest.GetName();

        ShowDialogueButton();

        AllObjects.DestroyInsideParent(subquestParent);
        foreach (Subquest subquest in quest.subquests)
        {
            GameObject go = Instantiate(subquestSlotPrefab, subquestParent);
            // The slot is created before the done check, so the list holds every leading finished
            // subquest plus the first unfinished one; done, done, open, open gives three slots.
            go.GetComponent<SubquestMenuSlot>().subquest = subquest;

            if (subquest.isDone == false)
            {
                break;
            }
        }
    }

    private void GenerateItemsMenu()
    {
        AllObjects.DestroyInsideParent(itemsParent);

        foreach (var item in QuestInventory.instance.questItems)
        {
            GameObject go = Instantiate(itemSlotPrefab, itemsParent);
            // The icon and name go to the first RawImage and the first TextMeshProUGUI found in
            // the slot's hierarchy, so the prefab's layout decides which elements receive them.
            go.GetComponentInChildren<RawImage>().texture = item.icon;
            go.GetComponentInChildren<TextMeshProUGUI>().text = item.GetName();
        }
    }

    private void ShowDialogueButton()
    {
        // The button shows if any subquest whose exact type is SubquestTalk is done; derived types
        // and unfinished talks do not count.
        foreach (var subquest in selectedQuest.subquests)
        {
            if (subquest.GetType() == typeof(SubquestTalk))
            { 
                if (subquest.isDone)
                {
                    dialogueButton.SetActive(true);
                    return;
                }
            }
        }

        dialogueButton.SetActive(false);
        return;
    }

    // DIALOGUE MENU
    public void GenerateDialoguesWindow()
    {
        mainWindow.SetActive(false);
        dialoguesWindow.SetActive(true);

        SetQuestDialogues();
    }

    private void SetQuestDialogues()
    {
        AllObjects.DestroyInsideParent(dialogueParent);
        foreach (var subquest in selectedQuest.subquests)
        {
            // Only finished subquests whose exact type is SubquestTalk contribute, and each
            // contributes every sentence of its dialogue followed by one separator.
            if (subquest.GetType() == typeof(SubquestTalk) && subquest.isDone)
            {
                SubquestTalk talkQuest = (SubquestTalk)subquest;

                foreach (var sentence in ReadDialogues.GetDialogue(talkQuest.dialogue_id).sentences)
                {
                    DialogueSlot slot = Instantiate(dialogueSlotPrefab, dialogueParent).GetComponent<DialogueSlot>();

                    // playerTalk decides whether the top line shows the localized player label in
                    // playerColor or the NPC's name in npcColor.
                    if (sentence.playerTalk)
                    {
                        slot.topText.text = LanguageManager.GetLangText("Player", 51, LangType.Menu);
                        slot.topText.color = playerColor;
                    }
                    else
                    {
                        slot.topText.text = talkQuest.npc.GetName();
                        slot.topText.color = npcColor; ;
                    }

                    slot.bottomText.text = sentence.sentence;
                }

                Instantiate(separatorPrefab, dialogueParent);
            }
        }
    }

    /// <summary>
    /// Returning rebuilds the main window for the same quest, which also turns the dialogue window
    /// off.
    /// </summary>
    public void CloseDialogues()
    {
        SetQuestWindow(selectedQuest);
    }
}
