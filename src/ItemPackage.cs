/// <summary>
/// The item stack a world pickup holds.
/// </summary>
[System.Serializable]
public class ItemPackage
{
    public Item item;
    public int amount = 1;
    public int damaged = 100;
}
