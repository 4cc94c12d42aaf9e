using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One inventory slot. inventoryItem is the entry of its inventory's items whose slotID is this
/// slot's sibling index (null when empty). Hovering shows the item info; an item is moved by
/// dragging it onto another slot, of this inventory or of another one.
/// </summary>
public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    [Header("References")]
    public RawImage icon;
    public TextMeshProUGUI amountText;
    public Image border;

    [HideInInspector]
    public Inventory inventory;
    [HideInInspector]
    public InventoryItem inventoryItem;

    public bool empty { get { return inventoryItem == null; } }

    private static Slot draggedSlot;

    /// <summary>
    /// Reads the entry from the inventory again and shows it.
    /// </summary>
    public void Refresh()
    {
        int slotID = transform.GetSiblingIndex();
        inventoryItem = inventory.items.FirstOrDefault(x => x.slotID == slotID);

        if (empty)
        {
            icon.enabled = false;
            amountText.text = "";
            return;
        }

        icon.texture = inventoryItem.item.icon;
        icon.enabled = true;
        // The count is shown only for more than one unit.
        amountText.text = inventoryItem.amount > 1 ? inventoryItem.amount.ToString() : "";
    }

    /// <summary>
    /// Whether this slot takes the item.
    /// </summary>
    protected virtual bool CanPlace(Item item)
    {
        return true;
    }

    /// <summary>
    /// Runs after an item was moved into or out of this slot.
    /// </summary>
    protected virtual void ItemMoved()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        InteractionInfo.instance.overSlotUI = true;

        if (!empty)
        {
            CharacterMenu.instance.ShowInfoWindow(inventoryItem);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        InteractionInfo.instance.overSlotUI = false;
        CharacterMenu.instance.HideInfoWindow();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (empty) { return; }

        draggedSlot = this;
        InteractionInfo.instance.isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (draggedSlot != this) { return; }

        icon.transform.position = Input.mousePosition;
    }

    /// <summary>
    /// Runs after OnDrop, so a drop outside any slot leaves the item where it was.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (draggedSlot != this) { return; }

        icon.transform.localPosition = Vector3.zero;
        draggedSlot = null;
        InteractionInfo.instance.isDragging = false;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (draggedSlot == null || draggedSlot == this) { return; }

        MoveItem(draggedSlot);
    }

    /// <summary>
    /// The same stackable item is merged up to a full stack and the rest stays behind; anything
    /// else swaps places. Nothing moves when either slot refuses the item it would get.
    /// </summary>
    private void MoveItem(Slot from)
    {
        InventoryItem moved = from.inventoryItem;
        InventoryItem replaced = inventoryItem;

        if (!CanPlace(moved.item) || (replaced != null && !from.CanPlace(replaced.item)))
        {
            return;
        }

        if (replaced != null && replaced.item.id == moved.item.id && moved.item.stackable)
        {
            int added = Mathf.Min(ItemManager.maxStack - replaced.amount, moved.amount);
            replaced.amount += added;
            moved.amount -= added;

            if (moved.amount == 0)
            {
                from.inventory.items.Remove(moved);
            }
        }
        else
        {
            from.inventory.items.Remove(moved);

            if (replaced != null)
            {
                inventory.items.Remove(replaced);
                replaced.slotID = from.transform.GetSiblingIndex();
                from.inventory.items.Add(replaced);
            }

            moved.slotID = transform.GetSiblingIndex();
            inventory.items.Add(moved);
        }

        from.inventory.onInventoryChangedCallback.Invoke();
        if (inventory != from.inventory)
        {
            inventory.onInventoryChangedCallback.Invoke();
        }
        PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

        from.ItemMoved();
        ItemMoved();
    }
}
