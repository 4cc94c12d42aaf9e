using UnityEngine;

/// <summary>
/// Slot helpers for the player's inventory.
/// </summary>
public static class ItemManager
{
    /// <summary>
    /// Units in a full stack of a stackable item.
    /// </summary>
    public const int maxStack = 10;

    public static Slot GetInventorySlotFromID(int slotID)
    {
        return Inventory.instance.slotsParent.GetChild(slotID).GetComponent<Slot>();
    }

    /// <summary>
    /// False for an empty slot. The type must match exactly, so subclasses do not count.
    /// </summary>
    public static bool CheckItemType(int slotID, System.Type type)
    {
        Slot slot = GetInventorySlotFromID(slotID);

        if (slot.empty)
        {
            return false;
        }

        return slot.inventoryItem.item.GetType() == type;
    }

    public static void TakeOneFromSlot(Slot slot)
    {
        int removed;
        TakeAmountFromSlot(slot, 1, out removed);
    }

    /// <summary>
    /// Takes up to amount units. An emptied entry leaves the inventory, but the slot keeps pointing
    /// at it until the callers fire onInventoryChangedCallback.
    /// </summary>
    public static void TakeAmountFromSlot(Slot slot, int amount, out int removed)
    {
        InventoryItem inventoryItem = slot.inventoryItem;

        removed = Mathf.Min(amount, inventoryItem.amount);
        inventoryItem.amount -= removed;

        if (inventoryItem.amount == 0)
        {
            slot.inventory.items.Remove(inventoryItem);
        }
    }

    public static void ClearSlot(Slot slot)
    {
        slot.inventory.items.Remove(slot.inventoryItem);
        slot.inventoryItem = null;
    }

    /// <summary>
    /// Finds the first hotbar slot other than excludeSlotID that holds a Weapon.
    /// </summary>
    public static bool GetWeaponSlot(ref int foundSlotID, int excludeSlotID)
    {
        for (int i = 0; i < PlayerInventoryNavigation.instance.slotsCount; i++)
        {
            if (i != excludeSlotID && CheckItemType(i, typeof(Weapon)))
            {
                foundSlotID = i;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when all units fit in the slots under slotsParent: the room left in stacks of the same
    /// item plus the empty slots. fit gives the units that do fit, e.g. 4 of 10.
    /// </summary>
    public static bool CanAddItem(Transform slotsParent, Item item, int amount, out int fit)
    {
        int room = 0;

        foreach (Transform child in slotsParent)
        {
            Slot slot = child.GetComponent<Slot>();

            if (slot.empty)
            {
                room += item.stackable ? maxStack : 1;
            }
            else if (item.stackable && slot.inventoryItem.item.id == item.id)
            {
                room += maxStack - slot.inventoryItem.amount;
            }
        }

        fit = Mathf.Min(room, amount);
        return room >= amount;
    }
}
