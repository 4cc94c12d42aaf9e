/*
 * Adds its tag to LightManager on Start and removes it on destroy.
 */
using UnityEngine;

public class LampManager : MonoBehaviour
{
    public string tag;
    
    void Start()
    {
        LightManager.instance.AddLightTag(tag);
    }

    void OnDestroy()
    {
        LightManager.instance.RemoveLightTag(tag);
    }
}
