/// <summary>
/// The body slot an armor piece takes. Stored as an int in the armor assets, so the order stays
/// fixed.
/// </summary>
public enum ArmorType
{
    hat,
    torso,
    legs,
    shoes
}
