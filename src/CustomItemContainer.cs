using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chest's contents. While open, the window works on this very list, so moving items in the
/// window changes the chest at once.
/// </summary>
public class CustomItemContainer : MonoBehaviour
{
    public List<InventoryItem> items = new List<InventoryItem>();

    [HideInInspector]
    public CustomInventory customInventory;

    public void Active()
    {
        customInventory.items = items;
        customInventory.active = true;
    }

    public void Unactive()
    {
        customInventory.active = false;
    }
}
