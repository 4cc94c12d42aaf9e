/*
 * A click on this UI element clears MapZoom's extra-marker flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExtraMapMarker : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        MapZoom.instance.isExtraMarkerActive = false;
    }
}
