/*
 * Opens a chest's item container through the shared chest inventory window and saves or restores
 * its contents. Start binds the CustomItemContainer to ChestInventory.instance. Interacting plays
 * the open sound and activates the container, and ending the interaction deactivates it. Save
 * copies each item into InventoryItemData along with the chest tag and world position, and Load
 * rebuilds the list from the game's item catalogue. The object registers with
 * SaveSystemRefContainer while enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChestInteraction : Interactable
{
    public bool canSetTag;
    public string tagChest;
    [Space(10)]
    public AudioClip openSound;

    private Animator playerAnimator;
    private CustomItemContainer customItemContainer;
    private ControllerSettings settings;
    void Start()
    {
        playerAnimator = PlayerController.instance.GetComponent<Animator>();
        customItemContainer = GetComponent<CustomItemContainer>();
        // Every chest points its container at the same ChestInventory instance.
        customItemContainer.customInventory = ChestInventory.instance;
        settings = ControllerSettings.instance;
    }

    public override void Interaction()
    {
        base.Interaction();
        PlaySound();
        customItemContainer.Active();
    }
    public override void EndInteraction()
    {
        base.EndInteraction();
        customItemContainer.Unactive();
    }

    #region Save&Load
    public ChestData Save()
    {
        ChestData data = new ChestData();

        List<InventoryItem> items = customItemContainer.items;
        List<InventoryItemData> itemsData = new List<InventoryItemData>();

        foreach (InventoryItem item in items)
        {
            InventoryItemData itemData = new InventoryItemData();
            itemData.itemID = item.item.id;
            itemData.amount = item.amount;
            itemData.damaged = item.damaged;
            itemData.slotID = item.slotID;
            itemsData.Add(itemData);
        }

        data.items = itemsData;
        data.tagChest = tagChest;
        data.pos = transform.position;
        return data;
    }
    public void Load(List<InventoryItemData> data, string tag)
    {
        // Fetched again here because Load can run before Start has assigned the field.
        customItemContainer = GetComponent<CustomItemContainer>();
        List<Item> allItems = SaveSystem.instance.allItems;
        // Existing items are cleared so that loading replaces the contents instead of appending to
        // them.
        customItemContainer.items.Clear();

        foreach (InventoryItemData item in data)
        {
            // A saved item id that the game no longer has is skipped.
            if (!allItems.Any(x => x.id == item.itemID)) continue;
            InventoryItem itemData = new InventoryItem
            (
                allItems.First(x => x.id == item.itemID),
                item.amount,
                item.slotID,
                item.damaged
            );
            customItemContainer.items.Add(itemData);
        }

        tagChest = tag;
    }
    #endregion
    #region Effects
    private void PlaySound()
    {
        if (openSound != null)
        {
            PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(openSound, 0.35f);
        }
    }
    #endregion
    #region Save System Ref Container
    private void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }
    private void OnDisable()
    {
        // On disable the chest leaves the container only when Compare.Vector reports its position
        // as equal to Vector3.zero; at any other position it stays registered until OnDestroy.
        if (Compare.Vector(Vector3.zero, transform.position))
        {
            SaveSystemRefContainer.instance.RemoveFromContainer(this);
        }
    }
    private void OnDestroy()
    {
        // Destruction unregisters the chest whatever its position.
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
    #endregion
}
