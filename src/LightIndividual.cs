/*
 * Each frame, sets the Light on this object from a curve evaluated at the day-night cycle's
 * current time. The result is scaled by maxIntensity, and the light turns off below 0.01. The last
 * applied curve value is cached so repeated values skip the update.
 */
using UnityEngine;

public class LightIndividual : MonoBehaviour
{
    public float maxIntensity = 1f;
    public AnimationCurve lightIntensity;
    private DayNightCycle dayNightCycle;
    private Light lightSource;
    private float lastLightIntensity;

    void Awake()
    {
        // The cycle reference is taken once here, so DayNightCycle.instance must already be set
        // when this Awake runs.
        dayNightCycle = DayNightCycle.instance;
        lightSource = GetComponent<Light>();
    }

    void OnEnable()
    {
        lightSource.enabled = false;
        // Setting the cache to 2 makes the first Update after enabling reapply the light, unless
        // the curve returns 2 itself.
        lastLightIntensity = 2f;
    }

    void Update()
    {
        SetLight();
    }

    private void SetLight()
    {
        float light = lightIntensity.Evaluate(dayNightCycle.currentTime);
        SetLightIntensity(light);
    }

    private void SetLightIntensity(float value)
    {
        if (Mathf.Approximately(value, lastLightIntensity))
        {
            return;
        }
        if (value >= 0.01f)
        {
            lightSource.enabled = true;
            lightSource.intensity = value * maxIntensity;
        }
        else
        {
            lightSource.enabled = false;
        }
        lastLightIntensity = value;
    }
}
