/*
 * Runs the character menu and its item info panel. Setting activeMenu switches the whole menu on
 * or off: the player animator's menu idle, both inventories, the windows, a dedicated camera, and
 * a swap between the character light and the sun. ShowInfoWindow fills a shared header with an
 * item's icon and name, then picks one of five detail panels by the item's exact runtime type.
 * Start caches singletons and components that ShowMenu, HideMenu and the info methods all rely on,
 * so none of them can run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterMenu : MonoBehaviour
{
    private bool _activeMenu;
    /// <summary>
    /// The setter does not compare with the old value, so setting the same value again repeats
    /// every step of ShowMenu or HideMenu.
    /// </summary>
    public bool activeMenu 
    { 
        get { return _activeMenu; } 
        set 
        {
            _activeMenu = value;

            if (_activeMenu)
            {
                ShowMenu();
                return;
            }

            HideMenu();
        } 
    }

    public CustomInventory armorInventory;
    public CustomInventory backpackInventory;

    public GameObject mainWindow;
    public GameObject characterUI;
    public Camera playerCamera;
    public Light characterLight;
    /// <summary>
    /// Taken from the day-night sun in Start, and switched opposite to characterLight, so only the
    /// menu light is on while the menu is open.
    /// </summary>
    private Light dayLight;
    private Animator playerAnimator;
    
    // Item Info
    [Header("Item info settings")]
    public GameObject infoUI;
    public RawImage icon;
    public TextMeshProUGUI itemName;

    [Space(10)]
    public GameObject foodInfo;
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI healthText;

    [Space(10)]
    public GameObject seedInfo;
    public TextMeshProUGUI timeText;

    [Space(10)]
    public GameObject armorInfo;
    public TextMeshProUGUI defenseText;

    [Space(10)]
    public GameObject weaponInfo;
    public TextMeshProUGUI attackText;
    public TextMeshProUGUI conditionText;

    [Space(10)]
    public GameObject normalInfo;
    public TextMeshProUGUI normalText;

    private ControllerSettings settings;
    private InteractionInfo interaction;
    private Animator infoAnimator;

    // INSTANCE -----------------------
    public static CharacterMenu instance;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        playerAnimator = PlayerController.instance.GetComponent<Animator>();
        settings = ControllerSettings.instance;
        interaction = InteractionInfo.instance;
        dayLight = DayNightCycle.instance.sun.GetComponent<Light>();
        infoAnimator = infoUI.GetComponent<Animator>();
    }

    private void ShowMenu()
    {
        // The IdleMenu parameter name must match a bool in the player's Animator controller, or
        // the call has no effect on the animation.
        playerAnimator.SetBool("IdleMenu", true);
        armorInventory.active = true;
        backpackInventory.active = true;
        mainWindow.SetActive(true);
        characterUI.SetActive(true);
        playerCamera.enabled = true;
        characterLight.enabled = true;
        // The sun is off for as long as the menu is open, and HideMenu turns it back on.
        dayLight.enabled = false;
    }

    private void HideMenu()
    {
        playerAnimator.SetBool("IdleMenu", false);
        armorInventory.active = false;
        backpackInventory.active = false;
        mainWindow.SetActive(false);
        characterUI.SetActive(false);
        playerCamera.enabled = false;
        characterLight.enabled = false;
        dayLight.enabled = true;

        // Closing the menu also disables fight mode, and ShowMenu has no matching step.
        FightMode.instance.DisableFightMode();
    }

    /// <summary>
    /// Every detail panel is switched off before one is chosen, so only one can be visible after
    /// ShowInfoWindow.
    /// </summary>
    private void InfoDisable()
    {
        foodInfo.SetActive(false);
        seedInfo.SetActive(false);
        armorInfo.SetActive(false);
        weaponInfo.SetActive(false);
        normalInfo.SetActive(false);
    }

    /// <summary>
    /// Only the animator flag is cleared, and infoUI stays active so the animator can play the hide
    /// state.
    /// </summary>
    public void HideInfoWindow()
    {
        infoAnimator.SetBool("Show", false);
    }

    public void ShowInfoWindow(InventoryItem inventoryItem)
    {
        infoAnimator.SetBool("Show", true);

        // The panels are cleared after the animator flag is set and before the header and one
        // detail panel are filled; infoUI is activated last, once its content is ready.
        InfoDisable();

        icon.texture = inventoryItem.item.icon;
        itemName.text = inventoryItem.item.GetName();

        // GetType() == typeof(...) matches only the exact class, so an item whose class derives
        // from Food, Seed, Armor or Weapon falls through to the description panel.
        if (inventoryItem.item.GetType() == typeof(Food))
        {
            SetFoodInfo(inventoryItem);
        }

        else if (inventoryItem.item.GetType() == typeof(Seed))
        {
            SetSeedInfo(inventoryItem);
        }

        else if (inventoryItem.item.GetType() == typeof(Armor))
        {
            SetArmorInfo(inventoryItem);
        }

        else if (inventoryItem.item.GetType() == typeof(Weapon))
        {
            SetWeaponInfo(inventoryItem);
        }

        else
        {
            SetDefaultInfo(inventoryItem);
        }

        infoUI.SetActive(true);
    }

    private void SetFoodInfo(InventoryItem item)
    {
        Food food = (Food)item.item;
        // For foodPoints 5 and healthPoints 10, the two texts read "+5" and "+10".
        foodText.text = "+" + food.foodPoints.ToString();
        healthText.text = "+" + food.healthPoints.ToString();
        foodInfo.SetActive(true);
    }

    private void SetSeedInfo(InventoryItem item)
    {
        Seed seed = (Seed)item.item;
        // For growingTime 30, the text reads "30 sec".
        timeText.text = seed.growingTime.ToString() + " sec";
        seedInfo.SetActive(true);
    }

    private void SetArmorInfo(InventoryItem item)
    {
        Armor armor = (Armor)item.item;
        defenseText.text = armor.defense.ToString();
        armorInfo.SetActive(true);
    }

    private void SetWeaponInfo(InventoryItem item)
    {
        Weapon weapon = (Weapon)item.item;
        // The label comes from LanguageManager using fallback text, an id and a menu type, and is
        // joined to the damage value by a space, so damage 12 gives the label followed by " 12".
        attackText.text = LanguageManager.GetLangText("Attack:", 73, LangType.Menu) + " " + weapon.damage.ToString();
        // The item's damaged value is shown over a fixed 100, so 80 reads as the label followed by
        // " 80 / 100".
        conditionText.text = LanguageManager.GetLangText("Condition:", 74, LangType.Menu) + " " + item.damaged.ToString() + " / 100";
        weaponInfo.SetActive(true);
    }

    private void SetDefaultInfo(InventoryItem item)
    {
        // Items that match none of the four types show their description text instead of stats.
        normalText.text = item.item.GetDescription();
        normalInfo.SetActive(true);
    }

    /// <summary>
    /// The coroutine waits about the given number of seconds, adding deltaTime once per frame end,
    /// and then ends without changing anything.
    /// </summary>
    private IEnumerator HideInfoCoroutine(float time)
    {
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
