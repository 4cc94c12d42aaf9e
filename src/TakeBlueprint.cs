/*
 * Pickup that unlocks a crafting blueprint. It adds craftingItem to the blueprint manager's list,
 * plays an optional sound, queues an "unlocked!" notification and shows each help text through the
 * tutorial manager. Ending the interaction completes the current subquest if it is a
 * SubquestBlueprint for the same item id. It then records the position as destroyed and removes
 * the object, and Load destroys it outright.
 */
using UnityEngine;


public class TakeBlueprint : Interactable, ISave
{
    [Header("Take Item Options")]
    public CraftingItem craftingItem;
    public string[] showHelp;

    [Header("Take Item Options")]
    public AudioClip pickUpSound;

    private AudioSource audioSource;
    private BlueprintManager blueprintManager;

    private void Start()
    {
        blueprintManager = BlueprintManager.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

    }

    public override void Interaction()
    {
        base.Interaction();

        AddItem();
    }

    private void AddItem()
    {
        blueprintManager.blueprints.Add(craftingItem);

        if (pickUpSound != null)
        {
            audioSource.PlayOneShot(pickUpSound);
        }

        AddNotification();

        foreach (string text in showHelp)
        {
            TutorialManager.instance.ShowMessage(text);
        }
        // Ending the interaction also removes the object, so each blueprint pickup can be used
        // once.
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
        // The subquest check runs before removal, while the craftingItem reference is still read
        // from this object.
        CheckCurrentSubquest();
        DestroyTaken();
    }

    private void AddNotification()
    {
        Message message = new Message();
        message.text = craftingItem.GetName() + " " + LanguageManager.GetNotification("unlocked!", 9);
        message.icon = craftingItem.icon;

        // The message is queued directly on the notification list rather than through
        // AddNotification.
        Notification.instance.messages.Add(message);
    }

    private void CheckCurrentSubquest()
    {
        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            return;
        }

        // The exact type is compared, so only a subquest of type SubquestBlueprint can match.
        if (currentSubquest.GetType() != typeof(SubquestBlueprint))
        {
            return;
        }

        if (((SubquestBlueprint)currentSubquest).craftingItem.id == craftingItem.id)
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
