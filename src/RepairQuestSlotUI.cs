/*
 * Displays one required repair item. Assigning FilterRequired fills in the icon, the
 * "current/required" count coloured by progress, and the item name. Pointer enter and exit show
 * and hide the name panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class RepairQuestSlotUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private RawImage icon;
    [SerializeField] private TextMeshProUGUI amount;

    [Space(10)]
    [SerializeField] private GameObject infoUI;
    [SerializeField] private TextMeshProUGUI info;

    [Space(10)]
    [SerializeField] private Color greenColor = Color.green;
    [SerializeField] private Color redColor = Color.red;

    private FilterRequired _filterRequired;
    public FilterRequired FilterRequired
    {
        get
        {
            return _filterRequired;
        }
        set
        {
            // The display updates only on assignment, so new amounts appear when
            // RepairQuestManagerUI rebuilds the slots.
            _filterRequired = value;

            RefreshSlot();
        }
    }

    private Color CurrentColor
    {
        get
        {
            // Example: 2 of 5 shows red "2/5", while 5/5 or 6/5 shows green.
            if(FilterRequired.currentAmount < FilterRequired.requiredAmount)
            {
                return redColor;
            }
            else
            {
                return greenColor;
            }
        }
    }

    private void RefreshSlot()
    {
        // A null assignment leaves the previous display as it was.
        if(FilterRequired == null)
        {
            return;
        }

        amount.text = FilterRequired.currentAmount + "/" + FilterRequired.requiredAmount;
        amount.color = CurrentColor;
        icon.texture = FilterRequired.item.icon;
        info.text = FilterRequired.item.GetName();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        infoUI.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        infoUI.SetActive(false);
    }
}
