using System.Linq;
using UnityEngine;

/// <summary>
/// Recipe checks against the player's inventory.
/// </summary>
public static class CheckInventory
{
    /// <summary>
    /// Units of the item over all stacks.
    /// </summary>
    public static int CheckItemAmount(Item item)
    {
        int amount = 0;

        foreach (InventoryItem inventoryItem in Inventory.instance.items)
        {
            if (inventoryItem.item.id == item.id)
            {
                amount += inventoryItem.amount;
            }
        }

        return amount;
    }

    /// <summary>
    /// True when the inventory holds every required item in the required amount.
    /// </summary>
    public static bool CheckIsAvailable(TableItem tableItem)
    {
        foreach (RequiredItems requiredItem in tableItem.required)
        {
            if (CheckItemAmount(requiredItem.item) < requiredItem.amount)
            {
                return false;
            }
        }

        return true;
    }

    public static bool CheckSkillsToCraftItem(TableItem tableItem)
    {
        PlayerSkills skills = PlayerSkills.instance;

        return skills.technology >= tableItem.technology
            && skills.blacksmithing >= tableItem.blacksmithing
            && skills.alchemy >= tableItem.alchemy;
    }

    /// <summary>
    /// Takes the units from the stacks in slot order; emptied entries leave the inventory. The
    /// callers fire the callbacks.
    /// </summary>
    public static void TakeItemFromInventory(Item item, int amount)
    {
        Inventory inventory = Inventory.instance;

        foreach (InventoryItem inventoryItem in inventory.items.Where(x => x.item.id == item.id).OrderBy(x => x.slotID).ToList())
        {
            int taken = Mathf.Min(amount, inventoryItem.amount);
            inventoryItem.amount -= taken;
            amount -= taken;

            if (inventoryItem.amount == 0)
            {
                inventory.items.Remove(inventoryItem);
            }

            if (amount == 0)
            {
                break;
            }
        }
    }
}
