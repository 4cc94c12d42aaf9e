using UnityEngine;

/// <summary>
/// Window listing what a broken oxygen filter still needs, shown while the filter is hovered.
/// </summary>
public class OxygenFilter : MonoBehaviour
{
    [SerializeField] private GameObject UI;

    [SerializeField] private Transform slotParent;
    [SerializeField] private GameObject slotPrefab;

    public static OxygenFilter instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowMenu(FilterInteraction filter)
    {
        RefreshMenu(filter);
        UI.SetActive(true);
    }

    public void HideMenu()
    {
        UI.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the slots, so each shows the filter's current amounts.
    /// </summary>
    public void RefreshMenu(FilterInteraction filter)
    {
        AllObjects.DestroyInsideParent(slotParent);

        foreach (FilterRequired filterRequired in filter.requiredItems)
        {
            CreateSlot(filterRequired);
        }
    }

    private void CreateSlot(FilterRequired filterRequired)
    {
        var slot = Instantiate(slotPrefab, slotParent);
        var slot_script = slot.GetComponent<RepairQuestSlotUI>();

        slot_script.FilterRequired = filterRequired;
    }
}
