/*
 * Pickup that adds one Item to the quest inventory, plays an optional sound, queues a "+ name"
 * notification and shows each help text. Ending completes the current subquest when it is a
 * SubquestTake for the same item id, then records the position as destroyed and removes the
 * object. Load destroys the object without adding the item.
 */
using UnityEngine;

public class TakeQuestItem : Interactable, IName, ISave
{
    [Header("Take Item Options")]
    public bool getItemName;
    public Item item;
    public string[] showHelp;

    [Header("Take Item Options")]
    public AudioClip pickUpSound;

    private AudioSource audioSource;
    private QuestInventory questInventory;

    private void Start()
    {
        questInventory = QuestInventory.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        AddItem();
    }

    private void AddItem()
    {
        // This is the list that GiveQuestItem checks and removes the delivered item from.
        questInventory.questItems.Add(item);

        if (pickUpSound != null)
        {
            audioSource.PlayOneShot(pickUpSound);
        }

        AddNotification();

        foreach (string text in showHelp)
        {
            TutorialManager.instance.ShowMessage(text);
        }
        EndInteraction();
    }

    void DestroyTaken()
    {
        Save();
        Destroy(gameObject);
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        CheckCurrentSubquest();
        DestroyTaken();
    }

    /// <summary>
    /// With getItemName set, the prompt shows the carried item's name; otherwise it shows the
    /// interactable's own name.
    /// </summary>
    public override string GetName()
    {
        if (getItemName)
        {
            return item.GetName();
        }
        return interactableItem.GetName();
    }

    private void AddNotification()
    {
        Message message = new Message();

        message.text = "+ " + item.GetName();
        message.icon = item.icon;
        Notification.instance.messages.Add(message);
    }

    private void CheckCurrentSubquest()
    {
        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            return;
        }

        // The exact type is compared, so only a subquest of type SubquestTake can match.
        if (currentSubquest.GetType() != typeof(SubquestTake))
        {
            return;
        }

        if (((SubquestTake)currentSubquest).item.id == item.id)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }
}
