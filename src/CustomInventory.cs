using UnityEngine;

/// <summary>
/// An inventory with its own window (armor, backpack, chest). It leaves Inventory.instance to the
/// player's inventory.
/// </summary>
public class CustomInventory : Inventory
{
    public GameObject containerUI;

    private bool _active;
    /// <summary>
    /// Shows or hides the window; showing reads items into the slots again.
    /// </summary>
    public bool active
    {
        get { return _active; }
        set
        {
            _active = value;

            if (_active)
            {
                RefreshSlots();
            }

            containerUI.SetActive(_active);
        }
    }

    protected override void Awake()
    {
        SetSlots();
    }
}
