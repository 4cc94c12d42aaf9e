/*
 * One row of the crafting list. Hovering recolours the name and border and shows the arrow;
 * leaving restores the normal colours and hides the arrow. TableMenu fills icon, name, item and
 * index when it builds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class TableSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("References")]
    public RawImage icon;
    public TextMeshProUGUI itemName;
    [Space(height:10)]
    public Image border;
    public GameObject arrow;

    [Header("Effect")]
    public Color normal = Color.white;
    public Color selected = Color.white;
    [Space(height:10)]
    public Color borderNormal = Color.white;
    public Color borderSelected = Color.white;


    [Space(height:10)]
    public TableItem item;
    public int index;

    public void OnPointerEnter(PointerEventData eventData)
    {
        itemName.color = selected;
        border.color = borderSelected;
        arrow.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        itemName.color = normal;
        border.color = borderNormal;
        arrow.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click selects this slot's item in the panel of the TableMenu singleton.
        TableMenu.instance.GenerateSelectedPanel(item);
    }
}
