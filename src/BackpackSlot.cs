/// <summary>
/// Backpack slot: takes only backpack items and rebuilds the backpack after a move.
/// </summary>
public class BackpackSlot : Slot
{
    public void ForceRefresh()
    {
        Refresh();
    }

    protected override bool CanPlace(Item item)
    {
        return PlayerBackpackExtensions.instance.HasCorrectSlot(item);
    }

    protected override void ItemMoved()
    {
        PlayerBackpackExtensions.instance.SetBackpack();
    }
}
