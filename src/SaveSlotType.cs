/// <summary>
/// SaveMenu marks each slot it builds as Save, for overwriting that file.
/// </summary>
public enum SaveSlotType
{
    Load,
    Save
}
