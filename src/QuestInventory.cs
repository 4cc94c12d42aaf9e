using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Quest items the player carries, kept apart from the inventory.
/// </summary>
public class QuestInventory : MonoBehaviour
{
    public List<Item> questItems = new List<Item>();

    public static QuestInventory instance;

    private void Awake()
    {
        instance = this;
    }

    public bool CheckItem(int id)
    {
        return questItems.Any(x => x.id == id);
    }
}
