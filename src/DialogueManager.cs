using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs a conversation sentence by sentence with the player's input locked. At its end it completes
/// the current talk step when that step is this dialogue.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    [Header("Dialogue Window")]
    public GameObject dialogueWindow;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI sentenceText;

    private Dialogue dialogue;
    private string npcName;
    private Queue<Dialogue.Sentence> sentences = new Queue<Dialogue.Sentence>();

    public static DialogueManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        dialogueWindow.SetActive(false);
    }

    /// <summary>
    /// Keeps its own reference to the dialogue, because the NPC forgets it right after this call.
    /// </summary>
    public void StartDialogue(Dialogue dialogue, string npcName)
    {
        this.dialogue = dialogue;
        this.npcName = npcName;

        sentences.Clear();
        foreach (var sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        // Input stays locked until the last sentence.
        ControlMapsManager.instance.EnableUI = false;
        ControlMapsManager.instance.EnableDefault = false;
        PlayerController.instance.canMove = false;
        PlayerController.instance.canRotate = false;

        dialogueWindow.SetActive(true);

        DisplayNextSentence();
    }

    /// <summary>
    /// Called by the window's continue button; after the last sentence it ends the dialogue.
    /// </summary>
    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        Dialogue.Sentence sentence = sentences.Dequeue();

        if (sentence.playerTalk)
        {
            nameText.text = LanguageManager.GetLangText("Player", 51, LangType.Menu);
        }
        else
        {
            nameText.text = npcName;
        }

        sentenceText.text = sentence.sentence;
    }

    private void EndDialogue()
    {
        dialogueWindow.SetActive(false);

        // The player can move again.
        ControlMapsManager.instance.EnableUI = true;
        ControlMapsManager.instance.EnableDefault = true;
        PlayerController.instance.canMove = true;
        PlayerController.instance.canRotate = true;

        CompleteTalk();
    }

    /// <summary>
    /// Only a current talk step with this very dialogue is completed, since an NPC can still hold
    /// the dialogue of an older step after a load.
    /// </summary>
    private void CompleteTalk()
    {
        Subquest subquest = QuestCheck.GetCurrentSubquest();

        if (subquest == null || subquest.GetType() != typeof(SubquestTalk))
        {
            return;
        }

        SubquestTalk talk = (SubquestTalk)subquest;

        if (talk.dialogue_id != dialogue.id)
        {
            return;
        }

        if (talk.endTalkItem != null)
        {
            QuestInventory.instance.questItems.Add(talk.endTalkItem);
            AddNotification(talk.endTalkItem);
        }

        if (talk.endTalkTakeItem != null)
        {
            QuestInventory.instance.questItems.Remove(talk.endTalkTakeItem);
        }

        if (talk.blinkAfterTalk)
        {
            FadeManager.instance.ShowQuickFade();
        }

        QuestCheck.SetSubquestDone();
    }

    private void AddNotification(Item item)
    {
        Message message = new Message();

        message.text = "+ " + item.GetName();
        message.icon = item.icon;
        Notification.instance.messages.Add(message);
    }
}
