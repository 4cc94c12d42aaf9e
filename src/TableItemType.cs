/// <summary>
/// The kind of bench a recipe is made at. Stored as an int in recipes and scenes, so the order stays
/// fixed.
/// </summary>
public enum TableItemType
{
    Workbench,
    Forge,
    Alchemy
}
