/*
 * Base class for quest spots that accept an item from the quest inventory. canUse enables the spot
 * and shows its mark; isActive records that the item was delivered and hides the mark. An
 * interaction is refused with "Nothing interesting..." when the spot is already active or not yet
 * usable. Otherwise, if the required item is held, it is removed, isActive is set, the subclass
 * Action runs and the current subquest is completed. GetData and Load carry id, canUse and
 * isActive through the save, and Load calls ActionLoad instead of Action.
 */
using UnityEngine;

public abstract class GiveQuestItem : Interactable
{
    private bool _canUse;
    public bool canUse
    {
        get { return _canUse; }
        set
        {
            _canUse = value;
            if (_canUse)
            {
                mark.SetActive(true);
            }
        }
    }

    private bool _isActive;
    public bool isActive
    {
        get { return _isActive; }
        set
        {
            _isActive = value;
            if (_isActive)
            {
                mark.SetActive(false);
            }
        }
    }

    public int id;
    public AudioClip addSound;
    public GameObject mark;
    public Item requiredItem;

    private QuestInventory inventory;

    private AudioSource audioSource;

    public abstract void Action();

    public abstract void ActionLoad();

    protected virtual void Start()
    {
        inventory = QuestInventory.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        if (isActive || !canUse)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        AddItem();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    public GiveInteractionData GetData()
    {
        GiveInteractionData data = new GiveInteractionData();

        data.id = id;
        data.isActive = isActive;
        data.canUse = canUse;
        return data;
    }

    /// <summary>
    /// canUse is applied before isActive, so a spot saved as both usable and active ends with its
    /// mark hidden.
    /// </summary>
    public void Load(GiveInteractionData data)
    {
        canUse = data.canUse;
        isActive = data.isActive;

        if (isActive)
        {
            ActionLoad();
        }
    }

    private void AddItem()
    {
        // Without the item, the interaction ends silently with no message and no state change.
        if (!inventory.questItems.Contains(requiredItem))
        {
            return;
        }

        if (addSound != null)
        {
            audioSource.PlayOneShot(addSound);
        }
        inventory.questItems.Remove(requiredItem);
        isActive = true;
        // The subquest is completed after Action without checking which kind of subquest is
        // current.
        Action();
        QuestCheck.SetSubquestDone();
    }

    private void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
