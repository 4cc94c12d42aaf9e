/*
 * Runs a crafting table menu for the table type in currentType. Start loads the TableItem assets
 * in Resources/TableItems, sorts them by id and builds the list. Setting active either rebuilds
 * and shows the menu, or clears the tracked packages and plays the hide animation. The list holds
 * one slot per matching item, with six visible at a time and paged by MoveUp and MoveDown. The
 * first match fills the selected panel with required items, skill levels, a quantity slider and
 * quick craft windows. Craft and QuickCraft take the ingredients and put each result in the
 * inventory, or drop it as a package when it does not fit.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

public class TableMenu : MonoBehaviour
{
    private bool _active = false;
    /// <summary>
    /// Every assignment calls ShowMenu, even with an unchanged value. currentType must be set
    /// beforehand, since the rebuild filters by it.
    /// </summary>
    public bool active { get { return _active; } set { _active = value; ShowMenu(); } }
    [HideInInspector]
    public TableItemType currentType;
    public GameObject tableUI;
    public GameObject tableSlotPrefab;
    [Space (height:10)]
    public Transform slotParent;
    public Transform requiredParent;
    public TextMeshProUGUI pagesText;


    [Header("Selected Item")]
    public TextMeshProUGUI nameTop;
    public RawImage icon;
    [Space(height: 10)]
    public GameObject description_parent01;
    public TextMeshProUGUI description;
    [Space(height: 10)]
    public GameObject description_parent02;
    public TextMeshProUGUI description_top;
    public TextMeshProUGUI description_bottom;
    [Space(height: 10)]
    public TextMeshProUGUI technologyPoints;
    public TextMeshProUGUI blacksmithingPoints;
    public TextMeshProUGUI alchemyPoints;
    [Space(height: 10)]
    public Slider amountSlider;
    public TextMeshProUGUI amountText;
    [Space(height:10)]
    public Transform QuickCraftWindowsParent;

    [Header("Sound Effects")]
    public AudioClip craftSound;
    public AudioClip cancelSound;
    public AudioClip passSound;

    public TableItem[] items;

    private TableItem currentItem;

    /// <summary>
    /// Count of slots built by the last GenerateMenu, used to count pages.
    /// </summary>
    private int allItems = 1;
    private Inventory inventory;
    private AudioSource audioSource;
    private Animator animator;
    private PlayerSkills playerSkills;

    /// <summary>
    /// Height above the interaction object for the next new package. It is reset to 1.2 on open and
    /// raised by 0.4 for each spawned package.
    /// </summary>
    private float packageHeight = 1.2f;
    /// <summary>
    /// Packages dropped since the menu opened; DropTablePackage adds to these before it spawns new
    /// ones.
    /// </summary>
    private List<ItemPackage> currentPackages = new List<ItemPackage>();

    public static TableMenu instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerSkills = PlayerSkills.instance;
        animator = tableUI.GetComponent<Animator>();
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        inventory = Inventory.instance;
        items = Resources.LoadAll("TableItems", typeof(TableItem)).Cast<TableItem>().ToArray();
        // Sorting by id fixes the slot order and which item FirstOrDefault picks for a quick craft
        // ingredient.
        items = items.OrderBy(x => x.id).ToArray();

        GenerateMenu();
    }

    public void ShowMenu()
    {
        if (_active)
        {
            GenerateMenu();
            tableUI.SetActive(true);
            packageHeight = 1.2f;
            HelpBoxManager.instance.HideWindow();
        }
        else
        {
            // After clearing, packages from an earlier session take no more items, and the next
            // drop spawns a new one.
            currentPackages.Clear();
            animator.SetTrigger("hide");
        }
    }

    public void Craft()
    {
        // Availability is checked once, before the loop, whatever the slider value is.
        if(!CheckInventory.CheckIsAvailable(currentItem))
        {
            AddMessage("You can't craft it", 4);
            audioSource.PlayOneShot(cancelSound);
            return;
        }

        Item item = currentItem.readyItem;

        // One pass per unit on the slider: take each ingredient, notify inventory listeners, then
        // store or drop one result. Example: with the slider at 3 and 2 wood per unit, wood is
        // taken three times, 6 in all.
        for (int i = 0; i < amountSlider.value; i++)
        {
            foreach (RequiredItems requiredItem in currentItem.required)
            {
                CheckInventory.TakeItemFromInventory(requiredItem.item, requiredItem.amount);
            }

            if (Inventory.instance.onInventoryChangedCallback != null)
                Inventory.instance.onInventoryChangedCallback.Invoke();

            if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
                PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

            int freeSlots = 0;
            if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out freeSlots))
                inventory.AddItemToInventory(item);
            else
            {
                DropTablePackage(item);
                Debug.Log("dodaje paczke, bo inventory pełne!");
            }
        }
        audioSource.PlayOneShot(craftSound);
        // Rebuilding the panel refreshes the have/need counts, colours and quick craft windows,
        // and resets the slider to 1.
        GenerateSelectedPanel(currentItem);
    }

    private void DropTablePackage(Item item)
    {
        // A stackable item is added to tracked packages of the same id that hold fewer than 10. A
        // new one-item package drops only when no such package has room.
        bool spawnPackage = true;

        foreach (ItemPackage package in currentPackages)
        {
            if (package.item.id == item.id && item.stackable)
            {
                if (package.amount < 10)
                {
                    package.amount++;
                    spawnPackage = false;
                }
            }
        }

        if (spawnPackage)
        {
            Vector3 pos = Vector3.zero;
            // New packages stack upward over the current interaction object, at 1.2, 1.6 and 2.0
            // above it for the first three. Without an interaction they go to the inventory drop
            // point, and the height still rises.
            if(InteractionInfo.instance.currentInteraction != null)
            {
                pos = InteractionInfo.instance.currentInteraction.transform.position + new Vector3(0, packageHeight, 0);
            }
            else
            {
                pos = Inventory.instance.dropItemPosition.position;
            }

            packageHeight += 0.4f;           

            currentPackages.Add(DropManager.instance.DropPackage(item, 1, pos));
        }
    }

    private void GenerateMenu()
    {
        AllObjects.DestroyInsideParent(slotParent);

        int index = 0;
        foreach (TableItem tableItem in items)
        {
                if(tableItem.tableType == currentType)
                {
                    if (index == 0)
                    {
                        GenerateSelectedPanel(tableItem);
                    }

                    GameObject go = Instantiate(tableSlotPrefab, slotParent);

                    // Slots from index 6 on start hidden, so page one shows indices 0 to 5.
                    if (index >= 6)
                    {
                        go.SetActive(false);
                    }

                    TableSlot tableSlot = go.GetComponent<TableSlot>();
                    tableSlot.icon.texture = tableItem.readyItem.icon;
                    tableSlot.itemName.text = tableItem.GetName();
                    tableSlot.item = tableItem;
                    tableSlot.index = index;

                    index++;
                }
        }

        // With no matching items, allItems is 0, the page text reads "1 / 0" and the selected
        // panel keeps the earlier item.
        allItems = index;
        SetPageStart();
    }

    public void GenerateSelectedPanel(TableItem item)
    {
        currentItem = item;
        SetItemDescription();

        int requiredSlotCount = requiredParent.childCount;
        // requiredParent holds a fixed pool of slots. The first required.Length are filled and
        // shown and the rest are hidden; entries beyond the pool size are not displayed.
        for (int i = 0; i < requiredSlotCount; i++)
        {
            if(i < item.required.Length)
            {
                RequiredSlot reqSlot = requiredParent.GetChild(i).GetComponent<RequiredSlot>();
                int inventoryAmount = CheckInventory.CheckItemAmount(item.required[i].item);
                int requiredAmount = item.required[i].amount;

                reqSlot.icon.texture = item.required[i].item.icon;
                reqSlot.amount.text = inventoryAmount + " / " + requiredAmount;
                reqSlot.item = item.required[i].item;
                // Green when the inventory holds at least the required amount, red otherwise; for
                // example "3 / 2" is green and "1 / 2" red.
                reqSlot.amount.color = SetColor(inventoryAmount, requiredAmount);
                requiredParent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                requiredParent.GetChild(i).gameObject.SetActive(false);
            }
        }

        technologyPoints.text = item.technology.ToString();
        // Each skill turns green when the player's level meets or exceeds the item's requirement.
        technologyPoints.color = playerSkills.technology >= item.technology ? Color.green : Color.red;
        blacksmithingPoints.text = item.blacksmithing.ToString();
        blacksmithingPoints.color = playerSkills.blacksmithing >= item.blacksmithing ? Color.green : Color.red;
        alchemyPoints.text = item.alchemy.ToString();
        alchemyPoints.color = playerSkills.alchemy >= item.alchemy ? Color.green : Color.red;

        CalculateMaxQuantity(item);
        GenerateQuickCraftWindows();
    }

    private Color SetColor(int inventoryAmount, int requiredAmount)
    {
        if(inventoryAmount >= requiredAmount)
        {
            return Color.green;
        }

        return Color.red;
    }

    private void SetItemDescription()
    {
        TableItem item = currentItem;

        // Both layouts are hidden first, so only the one chosen below is visible.
        description_parent01.SetActive(false);
        description_parent02.SetActive(false);

        // An exact type match is required: a subclass of Weapon or Armor falls through to the
        // plain description.
        if(item.readyItem.GetType() == typeof(Weapon))
        {
            Weapon weapon = (Weapon)item.readyItem;

            description_parent02.SetActive(true);
            description_top.text = item.GetDescription();
            description_bottom.text = LanguageManager.GetNotification("Damage:", 20) + " " + weapon.damage;
            
        }
        else if(item.readyItem.GetType() == typeof(Armor))
        {
            Armor armor = (Armor)item.readyItem;

            description_parent02.SetActive(true);
            description_top.text = item.GetDescription();
            description_bottom.text = LanguageManager.GetNotification("Defense:", 24) + " " + armor.defense;
        }
        else
        {
            description_parent01.SetActive(true);
            description.text = item.GetDescription();
        }
        

        nameTop.text = item.GetName();
        icon.texture = item.readyItem.icon;
    }

    public void MoveUp()
    {
        int childCount = slotParent.childCount;
        int firstActiveId = GetFirstActiveId();

        // Already on the first page, or nothing is visible, since GetFirstActiveId then also
        // returns 0. The cancel sound plays at 0.7 volume and the page stays.
        if(firstActiveId == 0)
        {
            audioSource.PlayOneShot(cancelSound, 0.7f);
            return;
        }

        foreach (Transform child in slotParent)
        {
            child.gameObject.SetActive(false);
        }

        int showCounter = 0;

        // Walks backward from the slot before the first visible one and shows up to six. Example:
        // with slots 6 to 11 visible, slots 0 to 5 are shown.
        for (int i = firstActiveId - 1; i >= 0; i--)
        {
            if(showCounter == 6)
            {
                break;
            }

            slotParent.GetChild(i).gameObject.SetActive(true);
            showCounter++;
        }

        SetPage();
        audioSource.PlayOneShot(passSound);
    }

    public void MoveDown()
    {
        // Index of the last slot, not a count.
        int childCount = slotParent.childCount - 1;
        int lastActiveId = GetLastActiveId();

        if(childCount <= lastActiveId)
        {
            audioSource.PlayOneShot(cancelSound, 0.7f);
            return;
        }

        foreach (Transform child in slotParent)
        {
            child.gameObject.SetActive(false);
        }

        int showCounter = 0;

        // Shows up to six slots after the last visible one. Example with 14 slots: 0–5 becomes
        // 6–11, then 12–13, and the next press hits the cancel branch.
        for (int i = lastActiveId + 1; i <= childCount; i++)
        {
            if (showCounter == 6)
            {
                break;
            }

            slotParent.GetChild(i).gameObject.SetActive(true);
            showCounter++;
        }

        SetPage();
        audioSource.PlayOneShot(passSound);
    }

    private int GetFirstActiveId()
    {
        foreach (Transform child in slotParent)
        {
            if (child.gameObject.activeSelf)
                return child.GetSiblingIndex();           
        }

        // Returns 0 when no slot is visible, the same as when the first slot is visible.
        return 0;
    }

    private int GetLastActiveId()
    {
        for (int i = slotParent.childCount - 1; i >= 0; i--)
        {
            if(slotParent.GetChild(i).gameObject.activeSelf)
                return i;
        }

        return 0;
    }

    public void CloseWindow()
    {
        // Needs a current interaction, whose Interactable ends the interaction before the menu
        // hides.
        InteractionInfo.instance.currentInteraction.GetComponent<Interactable>().EndInteraction();
        active = false;
    }

    private void GenerateQuickCraftWindows()
    {
        HideAllQuickCraftWindows();

        // No quick craft windows appear when the player lacks the skills for the selected item.
        if (!CheckInventory.CheckSkillsToCraftItem(currentItem))
            return;

        foreach (RequiredItems requiredItem in currentItem.required)
        {
            // Picks the lowest-id table item that produces this ingredient; it gets a window only
            // if it belongs to this table type.
            TableItem tableItem = items.Where(x => x.readyItem == requiredItem.item).FirstOrDefault();

            if (tableItem != null && tableItem.tableType == currentType)
            {
                SetQuickCraftWindow(tableItem);
            }
        }
    }

    private void SetQuickCraftWindow(TableItem tableItem)
    {
        if (!CanGenerateQuickCraftWindow(tableItem))
            return;

        // Fills the first hidden window. Once all windows are in use, further ingredients get
        // none.
        foreach (Transform window in QuickCraftWindowsParent)
        {
            if(!window.gameObject.activeSelf)
            {
                window.GetComponent<QuickCraftWindow>().TableItem = tableItem;
                window.gameObject.SetActive(true);
                return;
            }
        }
    }

    private void HideAllQuickCraftWindows()
    {
        foreach (Transform window in QuickCraftWindowsParent)
        {
                window.gameObject.SetActive(false);         
        }
    }

    private bool CanGenerateQuickCraftWindow(TableItem tableItem)
    {
        // A window appears only when the ingredient's recipe passes both the skill check and the
        // availability check.
        return CheckInventory.CheckSkillsToCraftItem(tableItem) && CheckInventory.CheckIsAvailable(tableItem);
    }

    /// <summary>
    /// Crafts exactly one unit of tableItem, ignoring the slider. It then refreshes the panel of
    /// the still-selected currentItem so the counts include the new ingredient.
    /// </summary>
    public void QuickCraft(TableItem tableItem)
    {
        if (!CheckInventory.CheckIsAvailable(tableItem))
        {
            AddMessage("You can't craft it", 4);
            audioSource.PlayOneShot(cancelSound);
            return;
        }

        Item item = tableItem.readyItem;      

        foreach (RequiredItems requiredItem in tableItem.required)
        {
            CheckInventory.TakeItemFromInventory(requiredItem.item, requiredItem.amount);
        }

        if (Inventory.instance.onInventoryChangedCallback != null)
            Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

        int freeSlots = 0;
        if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out freeSlots))
            inventory.AddItemToInventory(item);
        else
        {
            DropTablePackage(item);
            Debug.Log("dodaje paczke, bo inventory pełne!");
        }
        audioSource.PlayOneShot(craftSound);
        GenerateSelectedPanel(currentItem);
    }

    private void CalculateMaxQuantity(TableItem tableItem)
    {
        List<int> divides = new List<int>();
        foreach (RequiredItems requiredItem in tableItem.required)
        {
            int inventoryAmount = CheckInventory.CheckItemAmount(requiredItem.item);
            int requiredAmount = requiredItem.amount;

            // Integer division gives how many units this ingredient alone allows; 7 held at 2 each
            // gives 3. required needs at least one entry and every amount must be nonzero, or Min
            // or the division throws.
            int divided = inventoryAmount / requiredAmount;

            divides.Add(divided);
        }

        int minValue = divides.Min();
        // The scarcest ingredient sets the maximum: limits of 3 and 5 give 3. The floor of 1 keeps
        // the slider usable when nothing can be made.
        int toSet = minValue < 1 ? 1 : minValue;
        amountSlider.maxValue = toSet;
        amountSlider.value = 1;
    }

    public void RefreshQuantityText()
    {
        // Label for the slider value, for example "x 3".
        amountText.text = "x " + amountSlider.value;
    }

    private void SetPageStart()
    {
        int maxPages = CountPages();
        int currentPage = 1;

        pagesText.text = currentPage + " / " + maxPages;
    }

    private void SetPage()
    {
        int maxPages = CountPages();
        int currentPage = GetCurrentPage();
      
        pagesText.text = currentPage + " / " + maxPages;
    }

    private int CountPages()
    {
        // Six slots per page, rounded up: 14 items give 3 pages, 12 give 2.
        return decimal.ToInt32(System.Math.Ceiling(System.Decimal.Divide(allItems, 6)));
    }

    private int GetCurrentPage()
    {
        // Page of the first visible slot: index 6 gives ceil(7 / 6) = 2.
        return decimal.ToInt32(System.Math.Ceiling(System.Decimal.Divide((GetFirstActiveId() + 1), 6)));
    }

    private void AddMessage(string text, int id)
    {
        Message message = new Message();
        // The text is localized through LanguageManager, and the message uses the Notification
        // Quest icon.
        message.text = LanguageManager.GetNotification(text, id);
        message.icon = Notification.instance.Quest;

        Notification.instance.messages.Add(message);
    }
}
