using UnityEngine;

/// <summary>
/// The building tool. While show is on, the hand holds buildingGun instead of the selected item.
/// </summary>
public class BuildingGun : MonoBehaviour
{
    public Item buildingGun;

    [HideInInspector]
    public bool show;

    public static BuildingGun instance;

    private void Awake()
    {
        instance = this;
    }
}
