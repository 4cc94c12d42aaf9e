using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buildings the player has unlocked.
/// </summary>
public class BlueprintManager : MonoBehaviour
{
    public List<CraftingItem> blueprints = new List<CraftingItem>();

    public static BlueprintManager instance;

    private void Awake()
    {
        instance = this;
    }
}
