/// <summary>
/// Armor slot: takes only the armor of its own body part and dresses the player after a move.
/// </summary>
public class ArmorSlot : Slot
{
    public void ForceRefresh()
    {
        Refresh();
    }

    protected override bool CanPlace(Item item)
    {
        return PlayerArmor.instance.HasCorrectSlot(item, transform.GetSiblingIndex());
    }

    protected override void ItemMoved()
    {
        PlayerArmor.instance.SetArmor();
    }
}
