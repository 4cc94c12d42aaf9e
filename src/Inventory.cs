using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's inventory. items is the source of truth: the slot under slotsParent whose sibling
/// index is an entry's slotID shows that very entry, and every slot reads items again when
/// onInventoryChangedCallback fires. The first slots are the hotbar.
/// </summary>
public class Inventory : MonoBehaviour
{
    public delegate void OnInventoryChanged();
    public OnInventoryChanged onInventoryChangedCallback;

    [Header("References")]
    public Transform slotsParent;
    public Transform dropItemPosition;

    [Space(10)]
    public List<InventoryItem> items = new List<InventoryItem>();

    public static Inventory instance;

    protected virtual void Awake()
    {
        instance = this;
        SetSlots();
    }

    /// <summary>
    /// The slot refresh is subscribed first, so every later listener sees the slots already
    /// refreshed.
    /// </summary>
    protected void SetSlots()
    {
        foreach (Transform child in slotsParent)
        {
            child.GetComponent<Slot>().inventory = this;
        }

        onInventoryChangedCallback += RefreshSlots;
        RefreshSlots();
    }

    public void RefreshSlots()
    {
        foreach (Transform child in slotsParent)
        {
            child.GetComponent<Slot>().Refresh();
        }
    }

    /// <summary>
    /// Fills the stacks of the same item first, then free slots, a full stack (or one unit of an
    /// item that does not stack) each. Callers check the room with ItemManager.CanAddItem first.
    /// </summary>
    public void AddItemToInventory(Item item, int amount = 1, int damaged = 100)
    {
        if (item.stackable)
        {
            foreach (InventoryItem inventoryItem in items.Where(x => x.item.id == item.id).OrderBy(x => x.slotID))
            {
                int added = Mathf.Min(ItemManager.maxStack - inventoryItem.amount, amount);

                if (added > 0)
                {
                    inventoryItem.amount += added;
                    amount -= added;
                }
            }
        }

        for (int i = 0; i < slotsParent.childCount && amount > 0; i++)
        {
            if (items.Any(x => x.slotID == i))
            {
                continue;
            }

            int added = item.stackable ? Mathf.Min(ItemManager.maxStack, amount) : 1;
            items.Add(new InventoryItem(item, added, i, damaged));
            amount -= added;
        }

        onInventoryChangedCallback.Invoke();
        PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }
}
