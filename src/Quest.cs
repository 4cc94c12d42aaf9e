using UnityEngine;

/// <summary>
/// Quest asset: its steps complete in array order; isDone is runtime state on the cloned copy.
/// </summary>
[CreateAssetMenu(fileName = "New Quest", menuName = "Quest System/Quest")]
public class Quest : ScriptableObject
{
    public int id;
    public string questName;
    public Subquest[] subquests;
    public bool isDone;

    public string GetName()
    {
        // Falls back to the serialized name when no localized text exists for this id.
        string result = LanguageManager.GetQuest(id);

        if (string.IsNullOrEmpty(result))
        {
            result = questName;
        }

        return result;
    }
}
