using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// Placing buildings. The Build button opens the mode with its building list (CraftingMenu) and the
/// building gun in hand. A picked building's preview follows the cursor over the ground; the left
/// button places it under builtItemsParent, the right button drops the pick. Build again closes the
/// mode.
/// </summary>
public class BuildingMode : MonoBehaviour
{
    [Header("Settings")]
    public LayerMask groundMask;
    [Space(10)]
    public Transform builtItemsParent;

    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public List<BuiltItem> builtItems = new List<BuiltItem>();

    private CraftingItem currentItem;
    private GameObject preview;

    private Player player { get { return ReInput.players.GetPlayer(0); } }

    public static BuildingMode instance;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (player.GetButtonDown("Build"))
        {
            if (isActive)
            {
                Close();
            }
            else if (ActiveManager.instance.CanInteract())
            {
                Open();
            }
        }

        if (!isActive || currentItem == null) { return; }

        if (Input.GetMouseButtonDown(1))
        {
            SetItem(null);
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, groundMask))
        {
            preview = CraftingPooler.instance.SpawnPreview(currentItem.id, hit.point);

            if (Input.GetMouseButtonDown(0) && !InteractionInfo.instance.overUI)
            {
                Place();
            }
        }
    }

    private void Open()
    {
        isActive = true;
        CraftingMenu.instance.active = true;
        BuildingGun.instance.show = true;
        PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }

    private void Close()
    {
        SetItem(null);
        isActive = false;
        CraftingMenu.instance.active = false;
        BuildingGun.instance.show = false;
        PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }

    /// <summary>
    /// Picks the building to place; null drops the pick and hides its preview.
    /// </summary>
    public void SetItem(CraftingItem item)
    {
        if (preview != null)
        {
            preview.SetActive(false);
            preview = null;
        }

        currentItem = item;
    }

    private void Place()
    {
        GameObject builtItem = CraftingPooler.instance.SpawnItem(currentItem.id, preview.transform.position, preview.transform.rotation);
        builtItem.transform.SetParent(builtItemsParent);
        builtItem.GetComponent<BuiltItem>().craftingItem = currentItem;

        CheckCurrentSubquest();
        SetItem(null);
        RefreshBuiltItems();
    }

    /// <summary>
    /// Only a current SubquestCraft with the same crafting item id is marked done.
    /// </summary>
    private void CheckCurrentSubquest()
    {
        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            return;
        }

        if (currentSubquest.GetType() != typeof(SubquestCraft))
        {
            return;
        }

        if (((SubquestCraft)currentSubquest).item.id == currentItem.id)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    /// <summary>
    /// Reads the built items under builtItemsParent again.
    /// </summary>
    public void RefreshBuiltItems()
    {
        builtItems.Clear();
        builtItems.AddRange(builtItemsParent.GetComponentsInChildren<BuiltItem>());
    }
}
