/// <summary>
/// One ingredient of a recipe.
/// </summary>
[System.Serializable]
public class RequiredItems
{
    public Item item;
    public int amount;
}
