using UnityEngine;

public static class BaseManager
{
    /// <summary>
    /// Returns the first registered base whose radius plus 10 units contains the position; if none
    /// does, logs and returns null.
    /// </summary>
    public static BuildingBase FindBase(Vector3 itemPosition) {
        var saveSystemReference = SaveSystemRefContainer.instance;

        foreach (BuildingBase buildingBase in saveSystemReference.buildingBases)
        {
            if (buildingBase.IsItemInsideBase(itemPosition))
            {
                return buildingBase;
            }
        }

        Debug.Log("BUILDING BASE NOT FOUND!");

        return null;
    }
}
