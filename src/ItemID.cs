/// <summary>
/// Ids of the items that scripts look for by id.
/// </summary>
public static class ItemID
{
    public const int item_teleport_part = 301;
}
