/*
 * Controls one player light. Its angle, range and color come from the active LightTag, and its
 * intensity and shadow strength follow that tag's curves over DayNightCycle time. Tags are
 * switched on and off by name. The last name in playerLights wins, and lightTags[0] serves as the
 * default when none is active. Cached last values skip redundant updates and are reset whenever
 * the tag changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LightManager : MonoBehaviour
{
    public Light playerLight;
    /// <summary>
    /// Duplicates are allowed and Remove drops only the first match, so a tag added twice must be
    /// removed twice before it stops counting.
    /// </summary>
    [HideInInspector]
    public List<string> playerLights;
    public List<LightTag> lightTags = new List<LightTag>();
    private LightTag currentLight;
    private float lastLightIntensity = 2f;
    private float lastLightShadows = 2f;
    public static LightManager instance;

    [System.Serializable]
    public class LightTag
    {
        public string tag;
        public float maxIntensity;
        public float maxShadows;
        public float range;
        public float angle;
        [Space(10)]
        public AnimationCurve lightIntensity;
        public AnimationCurve shadowsIntensity;
        [Space(10)]
        public Color color = Color.white;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Applies the starting tag's angle, range and color before any tag is added or removed.
        refreshLights();
    }

    void Update()
    {
        SetLight();
    }

    public void AddLightTag(string tag)
    {
        playerLights.Add(tag);
        refreshLights();
    }

    public void RemoveLightTag(string tag)
    {
        playerLights.Remove(tag);
        refreshLights();
    }

    private void refreshLights()
    {
        enableLights();
        SetLightProperties();
    }

    private void enableLights()
    {
        currentLight = null;
        // Each pass overwrites currentLight, so the last added name decides; for example,
        // ["Torch", "Lantern"] selects Lantern.
        foreach (string tag in playerLights)
        {
            // First throws InvalidOperationException when no LightTag has this name, so every
            // added name must exist in lightTags.
            LightTag selectedLight = lightTags.First(x => x.tag == tag);
            currentLight = selectedLight;
        }
        if (currentLight == null)
        {
            currentLight = lightTags[0];
        }
    }

    private void SetLightProperties()
    {
        playerLight.spotAngle = currentLight.angle;
        playerLight.range = currentLight.range;
        playerLight.color = currentLight.color;
        // Resetting the caches to 2 makes the next Update apply the new tag's intensity and
        // shadows even if the curve value is unchanged.
        lastLightIntensity = 2f;
        lastLightShadows = 2f;
    }

    private void SetLight()
    {
        // Start sets currentLight (the first LightTag when no tag is added); lightTags must not be
        // empty.
        LightTag selectedLight = currentLight != null ? currentLight : lightTags[0];
        float time = DayNightCycle.instance.GetTime();
        float light = selectedLight.lightIntensity.Evaluate(time);
        float shadows = selectedLight.shadowsIntensity.Evaluate(time);
        SetLightIntensity(light, selectedLight);
        SetLightShadows(shadows, selectedLight);
    }

    private void SetLightIntensity(float value, LightTag lightTag)
    {
        if (Mathf.Approximately(value, lastLightIntensity))
        {
            return;
        }
        if (value >= 0.01f)
        {
            playerLight.enabled = true;
            playerLight.intensity = value * lightTag.maxIntensity;
        }
        else
        {
            playerLight.enabled = false;
        }
        lastLightIntensity = value;
    }

    private void SetLightShadows(float value, LightTag lightTag)
    {
        if (Mathf.Approximately(value, lastLightShadows))
        {
            return;
        }
        if (value >= 0.01f)
        {
            playerLight.shadows = LightShadows.Soft;
            // Strength is the curve value times maxShadows; for example, 0.5 × 0.8 gives 0.4.
            playerLight.shadowStrength = value * lightTag.maxShadows;
        }
        else
        {
            playerLight.shadows = LightShadows.None;
        }
        lastLightShadows = value;
    }
}
