using Rewired;
using UnityEngine;

/// <summary>
/// The hotbar: the first slotsCount slots of the inventory, picked with the Slot1..Slot9 buttons.
/// The selected slot's item is held in hand, and a selected Food is eaten with the right mouse
/// button.
/// </summary>
public class PlayerInventoryNavigation : MonoBehaviour
{
    public delegate void OnSlotChanged();
    public OnSlotChanged onSlotChangedCallback;

    [Header("Settings")]
    public int slotsCount = 9;
    [Space(10)]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [HideInInspector]
    public bool canUseSlotBar = true;

    private int _selectedSlotID;
    /// <summary>
    /// Setting it selects the slot at once: onSlotChangedCallback fires and the held item follows.
    /// </summary>
    public int selectedSlotID
    {
        get { return _selectedSlotID; }
        set
        {
            _selectedSlotID = value;
            onSlotChangedCallback.Invoke();
        }
    }

    private Player player { get { return ReInput.players.GetPlayer(0); } }

    public static PlayerInventoryNavigation instance;

    private void Awake()
    {
        instance = this;

        // Subscribed first, so the other listeners see the new slot already in hand.
        onSlotChangedCallback += RefreshSelectedSlot;
    }

    private void Start()
    {
        RefreshSelectedSlot();
    }

    private void Update()
    {
        if (canUseSlotBar)
        {
            for (int i = 0; i < slotsCount; i++)
            {
                if (player.GetButtonDown("Slot" + (i + 1)))
                {
                    selectedSlotID = i;
                }
            }
        }

        if (Input.GetMouseButtonDown(1) && CheckActiveOptions.CanUseSpecialItem())
        {
            EatSelectedFood();
        }
    }

    private void RefreshSelectedSlot()
    {
        for (int i = 0; i < slotsCount; i++)
        {
            Slot slot = ItemManager.GetInventorySlotFromID(i);
            slot.border.color = i == _selectedSlotID ? selectedColor : normalColor;
        }

        EquipItem.instance.currentEquipped = ItemManager.GetInventorySlotFromID(_selectedSlotID);
    }

    /// <summary>
    /// One unit of the selected Food restores its hunger and health points.
    /// </summary>
    private void EatSelectedFood()
    {
        if (!ItemManager.CheckItemType(_selectedSlotID, typeof(Food))) { return; }

        Slot slot = ItemManager.GetInventorySlotFromID(_selectedSlotID);
        Food food = (Food)slot.inventoryItem.item;

        PlayerStats stats = PlayerStats.instance;
        stats.currentHunger += food.foodPoints;
        stats.currentHealth += food.healthPoints;

        int index = Random.Range(0, stats.eatSound.Length);
        PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(stats.eatSound[index]);

        ItemManager.TakeOneFromSlot(slot);
        Inventory.instance.onInventoryChangedCallback.Invoke();
        onSlotChangedCallback.Invoke();
    }
}
