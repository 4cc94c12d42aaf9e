using UnityEngine;

/// <summary>
/// Which controller drives the game, and whether a crafting table's interface holds the input.
/// </summary>
public class ControllerSettings : MonoBehaviour
{
    [Header("Controller")]
    public bool useGamepad;

    [Space(10)]
    public bool setInteractionFlags;

    public static ControllerSettings instance;

    private void Awake()
    {
        instance = this;
    }
}
