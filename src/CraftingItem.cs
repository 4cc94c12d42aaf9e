using UnityEngine;

/// <summary>
/// A building placed in building mode. Its ids are its own, apart from the Item ids: saves and the
/// BuildingItems language table use them.
/// </summary>
[CreateAssetMenu(fileName = "New Crafting Item", menuName = "Item/CraftingItem")]
public class CraftingItem : ScriptableObject
{
    public int id;
    public string description;
    public Texture icon;

    [Header("Prefabs")]
    public GameObject prefab;
    public GameObject preview;

    /// <summary>
    /// Falls back to the asset name when no localized text exists for this id.
    /// </summary>
    public string GetName()
    {
        string result = LanguageManager.GetBuildingItemName(id);

        if (string.IsNullOrEmpty(result))
        {
            result = name;
        }

        return result;
    }
}
