using UnityEngine;

/// <summary>
/// Marks a placed building and the CraftingItem it was placed from.
/// </summary>
public class BuiltItem : MonoBehaviour
{
    public CraftingItem craftingItem;
}
