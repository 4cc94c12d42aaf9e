/*
 * Registers itself as the shared instance on Awake and caches its sibling CustomInventory in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBackpack : MonoBehaviour
{
    CustomInventory backpackInventory;

    public static PlayerBackpack instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        backpackInventory = GetComponent<CustomInventory>();
    }
}
