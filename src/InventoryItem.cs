/// <summary>
/// One stack in an inventory. slotID is the sibling index of the slot that shows it; damaged is the
/// condition, 100 when new.
/// </summary>
[System.Serializable]
public class InventoryItem
{
    public Item item;
    public int amount;
    public int slotID;
    public int damaged = 100;

    public InventoryItem() { }

    public InventoryItem(Item item, int amount, int slotID, int damaged)
    {
        this.item = item;
        this.amount = amount;
        this.slotID = slotID;
        this.damaged = damaged;
    }
}
