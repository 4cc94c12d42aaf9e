using UnityEngine;

/// <summary>
/// A recipe of a crafting bench: the required items make one readyItem, given the skill levels.
/// </summary>
[CreateAssetMenu(fileName = "New Table Item", menuName = "Item/TableItem")]
public class TableItem : ScriptableObject
{
    public int id;
    public TableItemType tableType;
    public Item readyItem;
    public RequiredItems[] required;

    [Header("Skills")]
    public int technology;
    public int blacksmithing;
    public int alchemy;

    /// <summary>
    /// Falls back to the ready item's name when no localized text exists for this id.
    /// </summary>
    public string GetName()
    {
        string result = LanguageManager.GetTableItemName(id);

        if (string.IsNullOrEmpty(result))
        {
            result = readyItem.GetName();
        }

        return result;
    }

    public string GetDescription()
    {
        string result = LanguageManager.GetTableItemDescription(id);

        if (string.IsNullOrEmpty(result))
        {
            result = readyItem.GetDescription();
        }

        return result;
    }
}
