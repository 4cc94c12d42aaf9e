/*
 * Tints a set of UI images red, with brightness that follows the light around the player, and
 * rechecks once a second while the component is enabled. Inside, the brightness is a fixed value.
 * Outside, it comes from a curve over the day time. Once health, hunger and oxygen have recovered,
 * the component triggers the hide animation and stops refreshing, and disabling it also stops the
 * loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class LowStatsManager : MonoBehaviour
{
    [Header("Light value outside")]
    [SerializeField] AnimationCurve valueCurve;
    [SerializeField] float cureveMultiplierValue = 60;

    private float CurrentTime => DayNightCycle.instance.currentTime;

    [Header("Light value inside")]
    [SerializeField] float insideValue = 60;
    [SerializeField] float caveValue = 45;
    private bool IsInisde => DayNightCycle.instance.inside;
    private bool IsDark => DayNightCycle.instance.isDark;

    float CurrentValue
    {
        get
        {
            // Scales the light value to an HSV brightness, so insideValue 60 gives 0.6.
            return CalculateCurrentValue() / 100;
        }
    }
    PlayerStats playerStats => PlayerStats.instance;

    [Space(10)]
    [SerializeField] Image[] images;
    Color currentColor;

    Animator animator => GetComponent<Animator>();

    /// <summary>
    /// Health and hunger must both be above 10, and either hasOxygen() must be true or oxygen must
    /// be above 20.
    /// </summary>
    bool CanHide =>
        playerStats.currentHealth > 10 && playerStats.currentHunger > 10 &&
        (Oxygen.instance.hasOxygen() || (playerStats.currentOxygen > 20));


    void OnEnable()
    {

        StartCoroutine(RefreshColorsCoroutine());
    }

    IEnumerator RefreshColorsCoroutine()
    {
        while (true)
        {
            RefreshColors();
            // The colors refresh before the check, so the images show the current light when the
            // hide animation starts.
            if (CanHide)
            {
                HideEffetct();
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    void HideEffetct()
    {
        animator.SetTrigger("hide");
    }

    void RefreshColors()
    {
        currentColor = GetColor();
        foreach (var item in images)
        {
            item.color = currentColor;
        }

    }

    float CalculateCurrentValue()
    {

        if (IsInisde)
        {
            // Inside, isDark selects caveValue over insideValue, and the time of day is ignored.
            if (!IsDark)
                return insideValue;
            else
                return caveValue;
        }
        // A curve value of 0.5 times the multiplier 60 gives 30, which becomes a brightness of
        // 0.3.
        return valueCurve.Evaluate(CurrentTime) * cureveMultiplierValue;
    }


    Color GetColor()
    {
        // Hue 0 with saturation 0.85 gives red, and alpha 0.55 keeps it translucent.
        Color color = Color.HSVToRGB(0, 0.85f, CurrentValue);
        color.a = 0.55f;
        return color;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

}
