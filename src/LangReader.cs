/*
 * Writes localized text for id and langType into the TextMeshPro label on the same object, using
 * textDefault when the lookup returns null or empty. It subscribes to VideoSettings'
 * language-change callback in Start and unsubscribes in OnDestroy, so the label is rewritten on
 * every language switch.
 */
using UnityEngine;
using TMPro;

public class LangReader : MonoBehaviour
{
    public LangType langType;

    public int id;

    public string textDefault;

    private TextMeshProUGUI textField;

    void Awake()
    {
        textField = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        if (VideoSettings.instance != null)
        {
            VideoSettings.instance.onLanguageChangedCallback += Refresh;
        }
        SetText();
    }

    void OnDestroy()
    {
        if (VideoSettings.instance != null)
        {
            VideoSettings.instance.onLanguageChangedCallback -= Refresh;
        }
    }

    private void SetText()
    {
        string text = LanguageManager.GetLangText(id, langType);
        if (string.IsNullOrEmpty(text))
        {
            text = textDefault;
        }
        textField.text = text;
    }

    public void Refresh()
    {
        SetText();
    }
}
