/*
 * Asset pairing an item with the biomes where it can drop.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Loot Item", menuName = "Item/LootItem")]
public class LootItem : ScriptableObject
{
    public BiomeType[] biomes;

    public Item item;
}
