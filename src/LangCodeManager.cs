/*
 * Keeps a fixed table of supported languages, each tying a Unity SystemLanguage to a display name,
 * a Steam UI language string, a short code and an integer value. Lookups search the table by any
 * of these keys and return Languages[0] (English) when nothing matches. CurrentLangCodeData
 * resolves LanguageManager.lang through this table. Steam lookups fall back to the device language
 * only when the Steam call throws.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class LangCodeManager
{
    /// <summary>
    /// Each value equals the entry's array index, and code below indexes this array directly
    /// (Languages[0] as fallback, Languages[3] for Chinese), so reordering rows changes behavior.
    /// Each langCode must match a case handled in LanguageManager's lookup switch.
    /// </summary>
    public static readonly LangCodeData[] Languages = {
        new LangCodeData {systemLanguage = SystemLanguage.English, name = "English",steamCodeApi = "english",langCode = "en",value = 0},
        new LangCodeData {systemLanguage = SystemLanguage.Polish,  name = "Polski",steamCodeApi = "polish",langCode = "pl",value = 1},
        new LangCodeData {systemLanguage = SystemLanguage.Russian,  name = "Русский",steamCodeApi = "russian",langCode = "ru",value = 2},
        new LangCodeData {systemLanguage = SystemLanguage.ChineseSimplified,  name = "简体中文",steamCodeApi = "schinese",langCode = "zh",value = 3},
        new LangCodeData {systemLanguage = SystemLanguage.ChineseTraditional,  name = "繁體中文",steamCodeApi = "tchinese",langCode = "zhHant",value = 4},
        new LangCodeData {systemLanguage = SystemLanguage.Czech,  name = "čeština",steamCodeApi = "czech",langCode = "cz",value = 5},
        new LangCodeData {systemLanguage = SystemLanguage.Portuguese,  name = "Português",steamCodeApi = "brazilian",langCode = "pt",value = 6},
        new LangCodeData {systemLanguage = SystemLanguage.Spanish,  name = "Español",steamCodeApi = "spanish",langCode = "es",value = 7},
        new LangCodeData {systemLanguage = SystemLanguage.German,  name = "Deutsch",steamCodeApi = "german",langCode = "de",value = 8},
        new LangCodeData {systemLanguage = SystemLanguage.Turkish,  name = "Türkçe",steamCodeApi = "turkish",langCode = "tr",value = 9},
        new LangCodeData {systemLanguage = SystemLanguage.Italian,  name = "Italiano",steamCodeApi = "italian",langCode = "it",value = 10},
        new LangCodeData {systemLanguage = SystemLanguage.Japanese,  name = "日本語",steamCodeApi = "japanese",langCode = "ja",value = 11},
        new LangCodeData {systemLanguage = SystemLanguage.Hungarian,  name = "Magyar",steamCodeApi = "hungarian",langCode = "hu",value = 12},
        new LangCodeData {systemLanguage = SystemLanguage.French,  name = "français",steamCodeApi = "french",langCode = "fr",value = 13},
        new LangCodeData {systemLanguage = SystemLanguage.Korean,  name = "한국어",steamCodeApi = "koreana",langCode = "ko",value = 14}
    };

    public static LangCodeData CurrentLangCodeData => GetByCode(LanguageManager.lang);

    public static LangCodeData GetByCode(string langCode)
    {
        // FirstOrDefault yields null when no entry matches; with duplicate codes the earliest row
        // wins.
        LangCodeData code = Languages.Where(x => x.langCode == langCode).FirstOrDefault();
        if (code == null)
        {
            return Languages[0];
        }
        return code;
    }

    public static LangCodeData GetByValue(int value)
    {
        LangCodeData code = Languages.Where(x => x.value == value).FirstOrDefault();
        if (code == null)
        {
            return Languages[0];
        }
        return code;
    }
    public static LangCodeData GetBySystemLanguage(SystemLanguage systemLanguage)
    {
        // All three Chinese variants map to the Simplified entry here, so the ChineseTraditional
        // row's systemLanguage is never matched by this method.
        if (IsChinese(systemLanguage))
        {
            return Languages[3];
        }
        LangCodeData code = Languages.Where(x => x.systemLanguage == systemLanguage).FirstOrDefault();
        if (code == null)
        {
            return Languages[0];
        }
        return code;
    }
    public static LangCodeData GetBySteamLanguage()
    {
        // Non-Steam platforms get English directly, without consulting the device language.
        if (GameInfoManager.Platform != GamePlatform.STEAM) 
        {
            return Languages[0];
        }
        string steamLangCodeAPI = "english";
        try
        {
            // If this call throws, the device language decides instead. Otherwise the returned
            // string is matched against steamCodeApi; for example, "koreana" gives the Korean row
            // and an unlisted string gives English.
            steamLangCodeAPI = Steamworks.SteamUtils.GetSteamUILanguage();
            Debug.Log(steamLangCodeAPI);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            return LangCodeManager.GetBySystemLanguage(Application.systemLanguage);
        }
        LangCodeData code = Languages.Where(x => x.steamCodeApi == steamLangCodeAPI).FirstOrDefault();
        if (code == null)
        {
            return Languages[0];
        }
        return code;
    }
    
    private static bool IsChinese(SystemLanguage sl)
        => sl == SystemLanguage.Chinese || sl == SystemLanguage.ChineseSimplified || sl == SystemLanguage.ChineseTraditional;

    /// <summary>
    /// Names come out in table order, so each name's list position equals that entry's value.
    /// </summary>
    public static List<string> GetLanguagesNames => Languages.Select(x => x.name).ToList();
}

[System.Serializable]
public class LangCodeData
{
    public SystemLanguage systemLanguage;
    public string name;
    public string langCode;
    public int value;
    public string steamCodeApi;
}
