using UnityEngine;

/// <summary>
/// Item asset. The id is unique across all items: saves and the Items language table use it.
/// </summary>
[CreateAssetMenu(fileName = "New Item", menuName = "Item/Item")]
public class Item : ScriptableObject
{
    public int id;
    public string description;
    /// <summary>
    /// Free-text kind used by the machines, e.g. "ready", "EmptyBucket", "WaterBucket", "TreeSeed",
    /// "Radar".
    /// </summary>
    public string tag;

    [Header("Look")]
    public Texture icon;
    public Sprite sprite;
    public GameObject holdPrefab;
    public IKsettings ikSettings;

    [Header("Settings")]
    public bool stackable;
    public bool destructible;

    /// <summary>
    /// Falls back to the asset name when no localized text exists for this id.
    /// </summary>
    public string GetName()
    {
        string result = LanguageManager.GetItemName(id);

        if (string.IsNullOrEmpty(result))
        {
            result = name;
        }

        return result;
    }

    public string GetDescription()
    {
        string result = LanguageManager.GetItemDescription(id);

        if (string.IsNullOrEmpty(result))
        {
            result = description;
        }

        return result;
    }
}
