/*
 * Turns three food items into one canned item. Each interaction while nothing is ready moves one
 * unit of food from the selected hotbar slot into an internal list. StatusUpdate then shows one of
 * two progress icons and, at three items, sets CanTake, whose setter shows the can graphic chosen
 * from the summed food points. The next interaction gives the matching can from canItems to the
 * inventory and resets the list. Save and Load store the list and the ready flag together with the
 * object's sibling index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CanMakerInteraction : Interactable
{
    [SerializeField] private GameObject[] statusIcons;
    [SerializeField] private AudioClip soundClip;
    [Space(10)]
    [SerializeField] private Item[] canItems;
    [SerializeField] private GameObject[] canGraphics;

    private List<InventoryItem> items = new List<InventoryItem>();
    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    /// <summary>
    /// canGraphics and canItems share the index returned by CalculateFoodCan, so both arrays need
    /// at least three entries in matching order.
    /// </summary>
    private GameObject currentFoodCan => canGraphics[CalculateFoodCan()];
    private bool _canTake = false;
    private bool CanTake
    {
        get
        {
            return _canTake;
        }
        // Every set hides all can graphics first, then shows the one for the current contents only
        // when ready; setting false therefore just clears the display.
        set
        {
            _canTake = value;

            foreach (GameObject canGraphic in canGraphics)
            {
                canGraphic.SetActive(false);
            }

            if (_canTake == true)
            {
                currentFoodCan.SetActive(true);
            }
        }
    }
    void Start()
    {
        Initialization();
    }
    private void Initialization()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }
    public override void Interaction()
    {
        base.Interaction();
        if (CanTake == false)
        {
            AddFood();
        }
        else
        {
            TakeFood();
        }
        EndInteraction();
    }
    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    #region Craft
    private void AddFood()
    {
        // Does nothing while a can is waiting to be taken or when the selected slot does not hold
        // Food.
        if (CanTake || !HasGoodType) return;

        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
        if (CanAddItem(slot) == false) return;

        // Stores one unit of the slot's item before it is taken from the slot.
        items.Add(new InventoryItem(slot.inventoryItem.item, 1, slot.inventoryItem.slotID, slot.inventoryItem.damaged));

        // The notification reads the item before the slot is reduced.
        AddNotification("-1 ", slot.inventoryItem.item);
        ItemManager.TakeOneFromSlot(slot);

        PlaySound();
        StatusUpdate();

        // The callbacks are invoked so the inventory and hotbar UI redraw after the slot has
        // changed.
        Inventory.instance.onInventoryChangedCallback?.Invoke();
        PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
    }
    private void TakeFood()
    {
        Item food = canItems[CalculateFoodCan()];
        int indexInventory = 0;

        // indexInventory is only filled as an out parameter here; on a full inventory the
        // collected items stay in place, so the can can still be taken on a later interaction.
        if (ItemManager.CanAddItem(inventory.slotsParent, food, 1, out indexInventory) == true)
        {
            AddNotification("+1 ", food);
            // The can is added with a damaged value of 100.
            inventory.AddItemToInventory(food, 1, 100);

            items.Clear();
            CanTake = false;

            AchievementSystem.UnlockAchievement(Achievement.ACH_MAKE_CANNED_FOOD);
            return;
        }
        notification.AddFullInventoryNotification();
    }
    #endregion

    private void StatusUpdate()
    {
        HideIcons();

        // Only counts 1 and 2 show an icon; from three items on no icon is shown and the can
        // graphic takes over through CanTake.
        switch (items.Count)
        {
            case 1: statusIcons[0].SetActive(true); break;
            case 2: statusIcons[1].SetActive(true); break;
            default: break;
        }
        CanTake = (items.Count >= 3) ? true : false;
    }
    #region Checks
    private bool HasGoodType => ItemManager.CheckItemType(inventoryBar.selectedSlotID, typeof(Food));
    private bool CanAddItem(Slot slot)
    {
        // An empty slot or an item tagged ready is refused, so finished goods cannot be put back
        // in.
        if (slot.empty == true || slot.inventoryItem.item.tag == "ready")
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Sums foodPoints over the stored items and buckets the total: 15 or less gives 0, 16 to 25
    /// gives 1, anything above gives 2. For example 5+5+5=15 gives 0, 8+8+8=24 gives 1 and
    /// 10+10+10=30 gives 2.
    /// </summary>
    private int CalculateFoodCan()
    {
        int foodPoints = 0;
        foreach (var inventoryItem in items)
        {
            Food food = inventoryItem.item as Food;
            foodPoints += food.foodPoints;
        }

        if(foodPoints <= 15)
        {
            return 0;
        }
        else if(foodPoints <= 25)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    #endregion
    #region Effects
    private void PlaySound()
    {
        if(soundClip != null)
        {
            audioSource?.PlayOneShot(soundClip, 0.4f);
        }      
    }
    private void HideIcons()
    {
        foreach (var statusIcon in statusIcons)
        {
            statusIcon.SetActive(false);
        }
    }
    private void AddNotification(string text, Item item)
    {
        notification.AddNotification(text + item.GetName(), item.icon);
    }
    #endregion

    #region Save&Load
    public CanMakerData Save()
    {
        List<InventoryItemData> inventoryItemsData = new List<InventoryItemData>();
        foreach (InventoryItem inventoryItem in items)
        {
            InventoryItemData itemData = new InventoryItemData()
            {
                itemID = inventoryItem.item.id,
                amount = inventoryItem.amount,
                damaged = inventoryItem.damaged,
                slotID = inventoryItem.slotID
            };
            inventoryItemsData.Add(itemData);
        }

        // The sibling index identifies which can maker the data belongs to when it is loaded.
        return new CanMakerData()
        {
            indexID = transform.GetSiblingIndex(),
            itemsData = inventoryItemsData,
            canTake = CanTake
        };
    }
    public void Load(CanMakerData data)
    {
        items.Clear();
        List<Item> allItems = SaveSystem.instance.allItems;

        foreach (InventoryItemData item in data.itemsData)
        {
            // An item id that is no longer in allItems gives null and is skipped.
            Item itemData = allItems.FirstOrDefault(x => x.id == item.itemID);

            if (itemData != null)
            {
                InventoryItem itemInventory = new InventoryItem(itemData, item.amount, item.slotID, item.damaged);
                items.Add(itemInventory);
            }
        }

        // StatusUpdate runs right after this and sets CanTake again from the item count, so the
        // restored state ends up following count >= 3.
        CanTake = data.canTake;
        StatusUpdate();
    }
    #endregion
}
