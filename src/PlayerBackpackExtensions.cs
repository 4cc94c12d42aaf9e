/*
 * Shows backpack items on the player, mirroring PlayerArmor. SetBackpack instantiates one prefab
 * per backpack inventory item under itemParent, switching them to menu mode if the character
 * window is open. ChangeMaterials toggles the items' special material and enables or disables
 * their IBackpackAction behaviors.
 */
using UnityEngine;
using Rewired;

public class PlayerBackpackExtensions : MonoBehaviour
{
    public CustomInventory backpackInventory;
    public Transform itemParent;

    public static PlayerBackpackExtensions instance;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    public void SetBackpack()
    {
        AllObjects.DestroyInsideParent(itemParent);

        // Each entry is cast to BackpackItem, so another item type in this inventory throws.
        foreach (InventoryItem item in backpackInventory.items)
        {
            BackpackItem backpackItem = (BackpackItem)item.item;
            Instantiate(backpackItem.itemPrefab, itemParent, false);
        }

        if(PlayerMenu.instance.characterWindow.activeSelf)
        {
            ChangeMaterials(false);
        }
    }

    public bool HasCorrectSlot(Item item)
    {
        if (!IsBackpackItem(item))
        {
            return false;
        }

        return true;
    }

    bool IsBackpackItem(Item item)
    {
        if (item.GetType() == typeof(BackpackItem))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //Cambio de materiales por armadura para fada entre animaciones
    public void ChangeMaterials(bool outline)
    {
        // true turns the special material off and enables item actions; false, used while the
        // character menu is open, does the reverse.
        foreach(ChangeMaterial item in itemParent.GetComponentsInChildren<ChangeMaterial>())
        {
            item.useSpecialMaterial = !outline;
        }

        SetBackpackItems(outline);
    }

    void SetBackpackItems (bool value)
    {
        foreach (IBackpackAction item in
            itemParent.GetComponentsInChildren<IBackpackAction>())
        {
            if (value)
            {
                item.enableItem();
            }
            else
            {
                item.disableItem();
            }
        }
    }

    //Necesario para cuando el jugador elimina algo de su inventario
    public void RefreshBackpackSlots()
    {
        // Expects every child of this object's slots parent to carry a BackpackSlot.
        foreach (Transform tr in GetComponent<CustomInventory>().slotsParent)
        {
            tr.GetComponent<BackpackSlot>().ForceRefresh();
        }
    }
}
