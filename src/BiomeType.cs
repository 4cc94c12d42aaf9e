/// <summary>
/// The world's biomes. Serialized in saves, scenes and loot assets, so the order stays fixed.
/// </summary>
public enum BiomeType
{
    Forest,
    Desert,
    RedDesert,
    Swamp,
    Island
}
