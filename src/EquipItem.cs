/*
 * Builds the model the player holds. Assigning currentEquipped clears everything under holdParent,
 * instantiates a model for the new slot, and sets PlayerIK. While BuildingGun is shown, its gun
 * takes the place of the slot's contents. Weapons use their own prefab and turn IK on only outside
 * fight mode. Other items use holdPrefab and always turn IK on.
 */
using UnityEngine;

public class EquipItem : MonoBehaviour
{
    public Transform holdParent;
    public Item currentItem;

    private Slot _currentEquipped;

    public Slot currentEquipped
    {
        get { return _currentEquipped; }
        set 
        { 
            // Every assignment rebuilds the held object, even when the same slot is assigned
            // again.
            _currentEquipped = value;

            SetCurrentItem();
        }
    }

    private GameObject equippedPrefab;

    public static EquipItem instance;

    private void Awake()
    {
        instance = this;
    }

    private void SetCurrentItem()
    {
        // Runs first, so an empty slot leaves the hands empty with IK off.
        ResetCurrent();

        if (BuildingGun.instance.show)
        {
            SetBuildingGun();
            return;
        }

        if (_currentEquipped.empty) { return; }

        // This is an exact type match, so a subclass of Weapon goes to SetItem.
        if (_currentEquipped.inventoryItem.item.GetType() == typeof(Weapon))
        {
            SetWeapon();
        }
        else
        {
            SetItem();
        }



    }

    public void ResetCurrent()
    {
        AllObjects.DestroyInsideParent(holdParent);

        PlayerIK.instance.activeIK = false;

    }

    private void SetWeapon()
    {
        Item item = _currentEquipped.inventoryItem.item;

        Instantiate<GameObject>(((Weapon)item).prefab, holdParent);

        currentItem = item;      

        if(!FightMode.instance.isActive)
        {
            PlayerIK.instance.activeIK = true;
        }
        else
        {
            PlayerIK.instance.activeIK = false;
        }
        
    }


    private void SetItem()
    {
        Item item = _currentEquipped.inventoryItem.item;

        Instantiate<GameObject>(item.holdPrefab, holdParent);

        currentItem = item;

        PlayerIK.instance.activeIK = true;
    }

    private void SetBuildingGun()
    {
        // The item comes from BuildingGun, not from the equipped slot.
        Item item = BuildingGun.instance.buildingGun;
        Instantiate(item.holdPrefab, holdParent);

        currentItem = item;

        PlayerIK.instance.activeIK = true;
    }
}
