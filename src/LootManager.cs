/*
 * On Awake, loads every LootItem asset under the Resources "Loot" folder and files it under each
 * of the four listed biomes it names. It then builds random chest contents, or single items, from
 * one biome's list. A LootItem naming several biomes appears in each matching list. The item is
 * picked uniformly from the list, so an item placed in several assets is weighted accordingly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootManager : MonoBehaviour
{
    public static LootManager instance;

    public List<Item> lootObjects;

    private List<LootItem> lootItems = new List<LootItem>();
    /// <summary>
    /// Only these four biomes have keys; asking for any other BiomeType throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<BiomeType, List<LootItem>> lootItemsDictionary = new Dictionary<BiomeType, List<LootItem>>()
    {
        { BiomeType.Forest, new List<LootItem>() },
        { BiomeType.Desert, new List<LootItem>() },
        { BiomeType.RedDesert, new List<LootItem>() },
        { BiomeType.Swamp, new List<LootItem>() }
    };

    void Awake()
    {
        instance = this;
        LoadLootItems();
    }

    private void LoadLootItems()
    {
        lootItems = Resources.LoadAll("Loot", typeof(LootItem)).Cast<LootItem>().ToList();

        foreach (LootItem lootItem in lootItems)
        {
            if (HasBiome(lootItem, BiomeType.Forest))
            {
                lootItemsDictionary[BiomeType.Forest].Add(lootItem);
            }
            if (HasBiome(lootItem, BiomeType.Desert))
            {
                lootItemsDictionary[BiomeType.Desert].Add(lootItem);
            }
            if (HasBiome(lootItem, BiomeType.RedDesert))
            {
                lootItemsDictionary[BiomeType.RedDesert].Add(lootItem);
            }
            if (HasBiome(lootItem, BiomeType.Swamp))
            {
                lootItemsDictionary[BiomeType.Swamp].Add(lootItem);
            }
        }
    }

    public List<InventoryItem> GenerateRandomChestLoot(BiomeType biomeType)
    {
        var list = new List<InventoryItem>();
        // Integer Random.Range excludes its upper bound, so a chest gets 1 to 4 stacks.
        int amount = Random.Range(1, 5);
        for (int i = 0; i < amount; i++)
        {
            // The loop index serves as the slot id, so the stacks fill slots 0 through amount-1.
            list.Add(RandomItem(biomeType, i));
        }
        return list;
    }

    private InventoryItem RandomItem(BiomeType biomeType, int slotID)
    {
        // An empty biome list yields index 0, and the indexing then throws
        // ArgumentOutOfRangeException.
        int index = Random.Range(0, lootItemsDictionary[biomeType].Count);
        Item item = lootItemsDictionary[biomeType][index].item;
        int amount = Random.Range(1, 7);
        // Stack size is 1 to 6. Destructible items get a damaged value of 25 to 89, and all others
        // get 100.
        int damaged = item.destructible ? Random.Range(25, 90) : 100;
        return new InventoryItem(item, amount, slotID, damaged);
    }

    private Item RandomItem(BiomeType biomeType)
    {
        int index = Random.Range(0, lootItemsDictionary[biomeType].Count);
        return lootItemsDictionary[biomeType][index].item;
    }

    /// <summary>
    /// Always draws from the Forest list.
    /// </summary>
    public Item GetRandomItem()
    {
        return RandomItem(BiomeType.Forest);
    }

    private bool HasBiome(LootItem lootItem, BiomeType biomeType)
    {
        // A LootItem with a null biomes array makes Contains throw during loading.
        return lootItem.biomes.Contains(biomeType);
    }
}
