/*
 * Highlights a craft button on hover: pointer enter switches text and border to the selected
 * colours, exit restores the normal ones, and a click calls TableMenu.Craft.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TableCraft : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Effect")]
    public Color normal = Color.white;
    public Color selected = Color.white;

    [Space(10)]
    public Color borderNormal = Color.white;
    public Color borderSelected = Color.white;

    [Header("References")]
    public Image border;
    public TextMeshProUGUI text;

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.color = selected;
        border.color = borderSelected;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.color = normal;
        border.color = borderNormal;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        TableMenu.instance.Craft();
    }
}
