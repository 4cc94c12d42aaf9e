/*
 * Loads every localization table once, in the static constructor, from JSON text assets under
 * Resources, and keys each table by entry id. Lookups then read the field named by the static lang
 * code. Plain LangData entries hold one string per language. ItemLangData entries hold
 * per-language arrays where index 0 is the name and index 1 the description. Getters return null,
 * or the caller's text, for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// An unknown code matches no case in the lookup switch, so lookups return null.
    /// </summary>
    public static string lang = "en";

    private static Dictionary<int, LangData> menuDictionary;
    private static Dictionary<int, LangData> tutorialDictionary;
    private static Dictionary<int, LangData> notificationsDictionary;
    private static Dictionary<int, LangData> playerSaysDictionary;
    private static Dictionary<int, LangData> tipsDictionary;
    private static Dictionary<int, LangData> questsDictionary;
    private static Dictionary<int, LangData> subquestsDictionary;
    private static Dictionary<int, ItemLangData> itemsDictionary;
    private static Dictionary<int, LangData> interactableItemsDictionary;
    private static Dictionary<int, ItemLangData> tableItemsDictionary;
    private static Dictionary<int, ItemLangData> buildingItemsDictionary;

    /// <summary>
    /// Runs on the first access to any static member. A missing asset makes Resources.Load return
    /// null and .text throw; an exception here leaves the type unusable, and every later access
    /// throws TypeInitializationException.
    /// </summary>
    static LanguageManager()
    {
        menuDictionary = ConvertToDictionary(LoadData("Lang/Menu"));
        tutorialDictionary = ConvertToDictionary(LoadData("Lang/Tutorial"));
        notificationsDictionary = ConvertToDictionary(LoadData("Lang/Notifications"));
        playerSaysDictionary = ConvertToDictionary(LoadData("Lang/PlayerSays"));
        tipsDictionary = ConvertToDictionary(LoadData("Lang/Tips"));
        questsDictionary = ConvertToDictionary(LoadData("Lang/Quests"));
        subquestsDictionary = ConvertToDictionary(LoadData("Lang/Subquests"));
        itemsDictionary = ConvertToDictionary(LoadItemData("Lang/Items"));
        interactableItemsDictionary = ConvertToDictionary(LoadData("Lang/InteractableItems"));
        tableItemsDictionary = ConvertToDictionary(LoadItemData("Lang/TableItems"));
        buildingItemsDictionary = ConvertToDictionary(LoadItemData("Lang/BuildingItems"));
    }

    private static LangData[] LoadData(string path)
    {
        // Parses the asset's text into an entry array through JsonHelper.
        return JsonHelper.getJsonArray<LangData>(Resources.Load<TextAsset>(path).text);
    }

    private static ItemLangData[] LoadItemData(string path)
    {
        return JsonHelper.getJsonArray<ItemLangData>(Resources.Load<TextAsset>(path).text);
    }

    /// <summary>
    /// ToDictionary throws ArgumentException on a duplicate id, so ids within one asset must be
    /// unique.
    /// </summary>
    public static Dictionary<int, LangData> ConvertToDictionary(LangData[] langData)
    {
        return langData.ToDictionary(key => key.id);
    }

    private static Dictionary<int, ItemLangData> ConvertToDictionary(ItemLangData[] langData)
    {
        return langData.ToDictionary(key => key.id);
    }

    /// <summary>
    /// Returns null for a missing id so that callers such as LangReader can apply their own
    /// default.
    /// </summary>
    public static string GetLangText(int id, LangType langType)
    {
        Dictionary<int, LangData> lang_dictionary = GetDictionary(langType);
        if (!lang_dictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, lang_dictionary);
    }

    /// <summary>
    /// The caller's text is returned both when the id is missing and when the translation is null
    /// or empty.
    /// </summary>
    public static string GetLangText(string text, int id, LangType langType)
    {
        Dictionary<int, LangData> lang_dictionary = GetDictionary(langType);
        if (!lang_dictionary.ContainsKey(id))
        {
            return text;
        }
        string localizedText = GetTextFromDictionary(id, lang_dictionary);
        if (!string.IsNullOrEmpty(localizedText))
        {
            return localizedText;
        }
        return text;
    }

    public static string GetPlayerSentence(int id)
    {
        if (!playerSaysDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, playerSaysDictionary);
    }

    /// <summary>
    /// Only a missing id yields the given text; a present id returns the lookup result even when it
    /// is null or empty.
    /// </summary>
    public static string GetTip(string text, int id)
    {
        if (!tipsDictionary.ContainsKey(id))
        {
            return text;
        }
        return GetTextFromDictionary(id, tipsDictionary);
    }

    public static string GetQuest(int id)
    {
        if (!questsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, questsDictionary);
    }

    public static string GetSubuest(int id)
    {
        if (!subquestsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, subquestsDictionary);
    }

    public static string GetNotification(string text, int id)
    {
        if (!notificationsDictionary.ContainsKey(id))
        {
            return text;
        }
        string localizedText = GetTextFromDictionary(id, notificationsDictionary);
        if (!string.IsNullOrEmpty(localizedText))
        {
            return localizedText;
        }
        return text;
    }

    public static string GetItemName(int id)
    {
        if (!itemsDictionary.ContainsKey(id))
        {
            return null;
        }
        // Index 0 of an item's language array is its name.
        return GetTextFromDictionary(id, itemsDictionary, 0);
    }

    public static string GetItemDescription(int id)
    {
        if (!itemsDictionary.ContainsKey(id))
        {
            return null;
        }
        // Index 1 of an item's language array is its description.
        return GetTextFromDictionary(id, itemsDictionary, 1);
    }

    public static string GetTableItemName(int id)
    {
        if (!tableItemsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, tableItemsDictionary, 0);
    }

    public static string GetTableItemDescription(int id)
    {
        if (!tableItemsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, tableItemsDictionary, 1);
    }

    public static string GetInteractableItemName(int id)
    {
        if (!interactableItemsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, interactableItemsDictionary);
    }

    /// <summary>
    /// Only Menu and Tutorial have their own case; every other LangType reads the menu table.
    /// </summary>
    private static Dictionary<int, LangData> GetDictionary(LangType langType)
    {
        switch (langType)
        {
            case LangType.Menu: return menuDictionary;
            case LangType.Tutorial: return tutorialDictionary;
            default: return menuDictionary;
        }
    }

    public static string GetBuildingItemName(int id)
    {
        if (!buildingItemsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, buildingItemsDictionary, 0);
    }

    public static string GetBuildingItemDescription(int id)
    {
        if (!buildingItemsDictionary.ContainsKey(id))
        {
            return null;
        }
        return GetTextFromDictionary(id, buildingItemsDictionary, 1);
    }

    /// <summary>
    /// Callers check ContainsKey first. A translation field that is null is returned as null; no
    /// English fallback applies, because reading a field does not throw.
    /// </summary>
    public static string GetTextFromDictionary(int id, Dictionary<int, LangData> lang_dictionary)
    {
        try
        {
            switch (lang)
            {
                case "en": return lang_dictionary[id].en;
                case "pl": return lang_dictionary[id].pl;
                case "ru": return lang_dictionary[id].ru;
                case "zh": return lang_dictionary[id].zh;
                case "zhHant": return lang_dictionary[id].zhHant;
                case "cz": return lang_dictionary[id].cz;
                case "pt": return lang_dictionary[id].pt;
                case "es": return lang_dictionary[id].es;
                case "de": return lang_dictionary[id].de;
                case "tr": return lang_dictionary[id].tr;
                case "it": return lang_dictionary[id].it;
                case "hu": return lang_dictionary[id].hu;
                case "ja": return lang_dictionary[id].ja;
                case "fr": return lang_dictionary[id].fr;
                case "ko": return lang_dictionary[id].ko;
            }
        }
        catch
        {
            if (lang_dictionary[id].en != null)
            {
                return lang_dictionary[id].en;
            }
        }
        return null;
    }

    /// <summary>
    /// A null or too-short array for the current language throws inside the try, and the catch then
    /// returns the English element instead. For example, a null pl array with array_pos 1 gives
    /// en[1].
    /// </summary>
    public static string GetTextFromDictionary(int id, Dictionary<int, ItemLangData> lang_dictionary, int array_pos)
    {
        try
        {
            switch (lang)
            {
                case "en": return lang_dictionary[id].en[array_pos];
                case "pl": return lang_dictionary[id].pl[array_pos];
                case "ru": return lang_dictionary[id].ru[array_pos];
                case "zh": return lang_dictionary[id].zh[array_pos];
                case "zhHant": return lang_dictionary[id].zhHant[array_pos];
                case "cz": return lang_dictionary[id].cz[array_pos];
                case "pt": return lang_dictionary[id].pt[array_pos];
                case "es": return lang_dictionary[id].es[array_pos];
                case "de": return lang_dictionary[id].de[array_pos];
                case "tr": return lang_dictionary[id].tr[array_pos];
                case "it": return lang_dictionary[id].it[array_pos];
                case "hu": return lang_dictionary[id].hu[array_pos];
                case "ja": return lang_dictionary[id].ja[array_pos];
                case "fr": return lang_dictionary[id].fr[array_pos];
                case "ko": return lang_dictionary[id].ko[array_pos];
            }
        }
        catch
        {
            if (lang_dictionary[id].en != null)
            {
                return lang_dictionary[id].en[array_pos];
            }
        }
        return null;
    }

    /// <summary>
    /// Maps the device language through LangCodeManager. For example, ChineseTraditional gives "zh"
    /// and an unlisted language gives "en".
    /// </summary>
    public static string GetSystemLanguage()
    {
        return LangCodeManager.GetBySystemLanguage(Application.systemLanguage).langCode;
    }
}

/// <summary>
/// Field names are the keys read from the JSON and must match the langCode strings switched on
/// above.
/// </summary>
[System.Serializable]
public class LangData
{
    public int id;
    public string en;
    public string pl;
    public string ru;
    public string zh;
    public string zhHant;
    public string cz;
    public string pt;
    public string es;
    public string de;
    public string tr;
    public string it;
    public string hu;
    public string ja;
    public string fr;
    public string ko;
}

/// <summary>
/// Each language holds an array read by position: 0 for name, 1 for description.
/// </summary>
[System.Serializable]
public class ItemLangData
{
    public int id;
    public string[] en;
    public string[] pl;
    public string[] ru;
    public string[] zh;
    public string[] zhHant;
    public string[] cz;
    public string[] pt;
    public string[] es;
    public string[] de;
    public string[] tr;
    public string[] it;
    public string[] hu;
    public string[] ja;
    public string[] fr;
    public string[] ko;
}
