/*
 * Socket on a gate that accepts one specific item from the player's selected bar slot. While not
 * done, an interaction takes one requiredItem from that slot. It then plays a sound, posts a "-1"
 * notification, fires the inventory and slot change callbacks, marks itself done so its mark
 * hides, and invokes OnGateRequiredChangedCallback, which the gate listens to. Finally it may give
 * back a callbackItem. If the item is not there, it shows a "0/1" hint with the required item's
 * name instead. Once done, further interactions end at once.
 */
using UnityEngine;

public class GateRequired : Interactable
{
    public delegate void OnGateRequiredChanged();
    public OnGateRequiredChanged OnGateRequiredChangedCallback;

    [Header("Settings")]
    [SerializeField] private GameObject mark;
    [Space(10f)]
    [SerializeField] private Item requiredItem;
    [SerializeField] private Item callbackItem;
    [Space(10f)]
    [SerializeField] private AudioClip addAudio;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    private bool _IsDone;
    /// <summary>
    /// The mark is visible while not done and hidden once done. This setter does not invoke the
    /// change callback, so setting IsDone directly, as the gate's Load does, does not notify the
    /// gate.
    /// </summary>
    public bool IsDone
    {
        get { return _IsDone; }
        set
        {
            _IsDone = value;
            mark.SetActive(!_IsDone);
        }
    }

    private void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        if (IsDone)
        {
            EndInteraction();
            return;
        }

        if (!AddItem())
        {
            AddInfoNotification();
        }

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    /// <summary>
    /// Returns false for an empty slot or for any item whose id differs from requiredItem's id, and
    /// leaves the inventory untouched in both cases.
    /// </summary>
    private bool AddItem()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
        if (slot.empty)
        {
            return false;
        }

        if (slot.inventoryItem.item.id != requiredItem.id)
        {
            return false;
        }

        audioSource.PlayOneShot(addAudio);
        ItemManager.TakeOneFromSlot(slot);
        AddNotification(requiredItem, false);

        // Both UI callbacks are invoked only when something is subscribed, so the inventory and
        // bar redraw after the item is taken.
        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }


        // IsDone is set before the callback so that the gate's check already counts this
        // requirement as done.
        IsDone = true;
        OnGateRequiredChangedCallback?.Invoke();
        AddCallbackItem();

        return true;
    }

    private void AddCallbackItem()
    {
        if (callbackItem == null)
        {
            return;
        }

        int remainder = 0;
        // The item is given only when CanAddItem reports success. Otherwise nothing is added and
        // no notification appears.
        if (ItemManager.CanAddItem(inventory.slotsParent, callbackItem, 1, out remainder))
        {
            inventory.AddItemToInventory(callbackItem, 1);
            AddNotification(callbackItem, true);
        }
    }

    private void AddNotification(Item item, bool add)
    {
        string text = add ? "+1 " : "-1 ";
        text += item.GetName();

        Notification.instance.AddNotification(text, item.icon);
    }

    private void AddInfoNotification()
    {
        string text = "0/1 ";
        text += requiredItem.GetName();

        Notification.instance.AddNotification(text, requiredItem.icon);
    }

    private void Refresh()
    {
        OnGateRequiredChangedCallback?.Invoke();
    }
}
