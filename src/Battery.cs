using UnityEngine;

/// <summary>
/// Built battery holding the energy that nearby machines draw from.
/// </summary>
public class Battery : MonoBehaviour
{
    public int amount;

    /// <summary>
    /// Batteries are matched on load by sibling index under the built items parent.
    /// </summary>
    public BatteryData Save()
    {
        BatteryData data = new BatteryData();
        data.indexID = transform.GetSiblingIndex();
        data.amount = amount;

        return data;
    }
}
