using UnityEngine;

/// <summary>
/// Developer console state: the base the player stands in, whose raid settings the console
/// overrides, and the unlocked map teleport.
/// </summary>
public class ConsoleManager : MonoBehaviour
{
    [Header("Console")]
    public bool mapUnlocked;

    [HideInInspector]
    public BuildingBase currentBase;

    public static ConsoleManager instance;

    private void Awake()
    {
        instance = this;
    }
}
