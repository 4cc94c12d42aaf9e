/// <summary>
/// The language tables in the order LanguageManager loads them. Serialized by number on LangReader,
/// so the order must not change.
/// </summary>
public enum LangType
{
    Menu,
    Tutorial,
    Notifications,
    PlayerSays,
    Tips,
    Quests,
    Subquests,
    Items,
    InteractableItems,
    TableItems,
    BuildingItems
}
