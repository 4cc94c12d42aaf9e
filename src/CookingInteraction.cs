/*
 * Cooks a pot of three food items into one dish over twenty seconds. Each interaction calls
 * AddFood, which moves one unit of food from the selected hotbar slot into items. At three items
 * SetFood starts CookingCoroutine, and when the timer ends EndCooking sets canTake and swaps the
 * water for soup. The next interaction asks CookingManager for the dish that matches the items and
 * puts it in the inventory. The cooking and canTake flags gate AddFood, and Save and Load keep the
 * items and the ready flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CookingInteraction : Interactable
{
    /// <summary>
    /// Holds the ingredients added so far, one unit each; its count drives the icons and starts
    /// cooking at three.
    /// </summary>
    public List<InventoryItem> items = new List<InventoryItem>();

    public GameObject oneIcon;
    public GameObject twoIcon;

    public ParticleSystem smokeEffect;
    public ParticleSystem splashEffect;

    public GameObject water;
    public GameObject soup;

    [Space(10)]
    public AudioClip[] splashSounds;

    /// <summary>
    /// cooking is true while the timer runs and canTake once the dish is ready; AddFood ignores
    /// input in either state.
    /// </summary>
    private bool cooking;
    private bool canTake;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSourcePlayer;
    private AudioSource audioSourcePot;

    private void Awake()
    {
        audioSourcePot = GetComponent<AudioSource>();
    }
    void Start()
    {
        audioSourcePlayer = PlayerController.instance.GetComponent<AudioSource>();
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
    }
    public override void Interaction()
    {
        base.Interaction();
        // While the dish is ready AddFood returns at once, so the same press goes on to hand out
        // the dish.
        AddFood();
        if (canTake == false)
        {
            EndInteraction();
            return;
        }
        // The dish is chosen from the current ingredient list, before that list is cleared.
        Item item = CookingManager.instance.GetFood(items);
        int indexInventory = 0;

        if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out indexInventory) == true)
        {
            items.Clear();

            string text = "+1 " + item.GetName();
            notification.AddNotification(text, item.icon);
            inventory.AddItemToInventory(item, 1, 100);
            canTake = false;
            water.SetActive(true);
            soup.SetActive(false);

            AchievementSystem.UnlockAchievement(Achievement.ACH_COOK);
            EndInteraction();
            return;
        }
        else
        {
            // When the inventory is full the ingredients and the ready state are kept, so the dish
            // can be taken on a later interaction.
            notification.AddNotification(LanguageManager.GetNotification("Full Inventory", 3), item.icon);
            EndInteraction();
        }
    }
    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    private void AddFood()
    {
        if (cooking || canTake) return;

        int idSlot = inventoryBar.selectedSlotID;
        bool isFood = ItemManager.CheckItemType(idSlot, typeof(Food));
        Slot slot = ItemManager.GetInventorySlotFromID(idSlot);

        if (isFood == true)
        {
            // Food tagged ready is refused without a message.
            if (slot.inventoryItem.item.tag == "ready") return;
            items.Add(new InventoryItem(slot.inventoryItem.item, 1, slot.inventoryItem.slotID, slot.inventoryItem.damaged));
            ItemManager.TakeOneFromSlot(slot);
        }
        else
        {
            // An empty slot asks the player to select an item, while a filled non-food slot
            // reports the wrong item.
            string text = slot.empty ? 
                LanguageManager.GetNotification("Select Item", 37) :
                LanguageManager.GetNotification("Wrong Item", 36);
            notification.AddNotification(text, notification.Cancel);
            return;
        }

        // Integer Random.Range excludes the upper bound, so any index from 0 to
        // splashSounds.Length - 1 can be picked.
        int rand = Random.Range(0, splashSounds.Length);
        audioSourcePlayer.PlayOneShot(splashSounds[rand]);
        splashEffect.Play();
        CheckFoodInside();

        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }
        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }
    private void CheckFoodInside()
    {
        int foodInside = items.Count;
        // With two ingredients the text reads 2/3 followed by the translated Ingredients label,
        // and it is shown with the icon of the last item added.
        string text = foodInside + "/3" + " " + LanguageManager.GetNotification("Ingredients", 16);
        notification.AddNotification(text, items[foodInside - 1].item.icon);

        SetFood();
    }
    private void SetFood()
    {
        // Counts 1 and 2 switch between the two icons, while 3 hides both and starts cooking. Any
        // other count, including 0, leaves the display as it was.
        switch (items.Count)
        {
            default:
                break;
            case 1:
                oneIcon.SetActive(true);
                twoIcon.SetActive(false);
                break;
            case 2:
                oneIcon.SetActive(false);
                twoIcon.SetActive(true);
                break;
            case 3:
                oneIcon.SetActive(false);
                twoIcon.SetActive(false);
                cooking = true;
                smokeEffect.Play();
                audioSourcePot.Play();
                StartCoroutine(CookingCoroutine(20));
                break;
        }

    }
    IEnumerator CookingCoroutine(int time)
    {
        Vector3 pos = transform.position + new Vector3(0, 1.75f, 0);
        // The timer bar spawns 1.75 units above the pot and is parented to it so it moves with the
        // pot.
        GameObject bar = ObjectPooler.instance.SpawnPermanent("TimerBar", pos, Quaternion.identity);
        bar.GetComponent<TimerBar>().time = time;
        bar.transform.SetParent(transform);
        yield return new WaitForSeconds(time);
        EndCooking();
    }
    private void EndCooking()
    {
        audioSourcePot.Stop();
        smokeEffect.Stop();
        water.SetActive(false);
        soup.SetActive(true);
        canTake = true;
        cooking = false;
    }

    #region Save&Load
    public CookingPotData Save()
    {
        CookingPotData data = new CookingPotData();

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
        data.pos = transform.position;
        data.canTake = canTake;
        return data;
    }
    public void Load(CookingPotData data)
    {
        items.Clear();
        List<Item> allItems = SaveSystem.instance.allItems;

        foreach (InventoryItemData item in data.items)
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
            items.Add(itemData);
        }

        canTake = data.canTake;
        // A saved ready pot goes straight to the finished state. Otherwise SetFood restores the
        // icons, and three saved ingredients restart the full 20-second cook because the elapsed
        // time is not saved.
        if (canTake)
        {
            EndCooking();
        }
        else
        {
            SetFood();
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
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
    #endregion
}
