using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The building list of building mode: it lists the unlocked buildings, and a click picks one to
/// place.
/// </summary>
public class CraftingMenu : MonoBehaviour
{
    public GameObject menuUI;
    public GameObject craftingSlotPrefab;
    public Transform slotsParent;

    [HideInInspector]
    public CraftingItem[] craftingItems;

    private bool _active;
    public bool active { get { return _active; } set { _active = value; ShowMenu(); } }

    public static CraftingMenu instance;

    /// <summary>
    /// All buildings are loaded in Awake, because loading a save looks them up here before Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
        craftingItems = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();
    }

    private void ShowMenu()
    {
        if (_active)
        {
            GenerateMenu();
        }

        menuUI.SetActive(_active);
    }

    private void GenerateMenu()
    {
        AllObjects.DestroyInsideParent(slotsParent);

        foreach (CraftingItem craftingItem in BlueprintManager.instance.blueprints)
        {
            GameObject go = Instantiate(craftingSlotPrefab, slotsParent);
            go.GetComponentInChildren<RawImage>().texture = craftingItem.icon;
            go.GetComponentInChildren<TextMeshProUGUI>().text = craftingItem.GetName();
            go.GetComponent<Button>().onClick.AddListener(() => BuildingMode.instance.SetItem(craftingItem));
        }
    }
}
