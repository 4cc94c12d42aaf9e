using UnityEngine;

/// <summary>
/// The identity of an interactable: its id and its localized name.
/// </summary>
public class InteractableItem : ScriptableObject
{
    public int id;
    public string itemName;

    public string GetName()
    {
        // Falls back to the serialized name when no localized text exists for this id.
        string result = LanguageManager.GetInteractableItemName(id);

        if (string.IsNullOrEmpty(result))
        {
            result = itemName;
        }

        return result;
    }
}
