/*
 * Shows the day number on the HUD: Start reads DayNightCycle's day, and on each new day
 * DayNightCycle's NextDay passes the count to SetNumber.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The day number on the HUD.
/// </summary>
public class DayCounter : MonoBehaviour
{
    public TextMeshProUGUI dayText;

    public static DayCounter instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        SetNumber(DayNightCycle.instance.day);
    }

    public void SetNumber(int day)
    {
        dayText.text = LanguageManager.GetLangText("Day", 101, LangType.Menu) + " " + day;
    }
}
