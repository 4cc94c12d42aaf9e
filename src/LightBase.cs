/*
 * Shows one of three coloured light objects for a LightStatus: Normal green, Soon yellow, Attack
 * red. Subscribe connects SetLight to a BuildingBase's raid status callback, so status changes
 * drive the lights.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LightBase : MonoBehaviour
{
    public GameObject greenLight;
    public GameObject yellowLight;
    public GameObject redLight;

    /// <summary>
    /// Starts as default(LightStatus), so a first call that passes that same value returns early
    /// without switching any light on.
    /// </summary>
    private LightStatus currentStatus;

    public BuildingBase buildingBase;

    public void SetLight(LightStatus status)
    {
        if (currentStatus == status)
        { 
            return; 
        }

        // All three lights are switched off first, so exactly one is on after a listed status, and
        // a status that matches no case leaves all three off.
        UnactiveAll();
        switch (status)
        {
            case LightStatus.Normal:
                greenLight.SetActive(true);
                break;

            case LightStatus.Soon:
                yellowLight.SetActive(true);
                break;

            case LightStatus.Attack:
                redLight.SetActive(true);
                break;
        }
        currentStatus = status;
    }

    private void UnactiveAll()
    {
        greenLight.SetActive(false);
        yellowLight.SetActive(false);
        redLight.SetActive(false);
    }

    /// <summary>
    /// The subscription is made on the BuildingBase passed in, not on the buildingBase field.
    /// </summary>
    public void Subscribe(BuildingBase buildingBase)
    {
        buildingBase.onRaidStatusRefreshedCallback += SetLight;
    }
}
