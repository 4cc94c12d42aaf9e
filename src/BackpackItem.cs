using UnityEngine;

/// <summary>
/// An Item asset that also holds a prefab, made from the Item/BackpackItem menu.
/// </summary>
[CreateAssetMenu(fileName = "New Backpack Item", menuName = "Item/BackpackItem")]
public class BackpackItem : Item
{
    [Header("Backpack Item")]
    public GameObject itemPrefab;
}
