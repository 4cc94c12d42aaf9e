/*
 * Once any collider enters, it marks the linked map marker active and sends an area notification
 * for it.
 */
using UnityEngine;

public class AreaTrigger : MonoBehaviour
{
    public MapMarker mapMarker;

    private void OnTriggerEnter(Collider other)
    {
        if (mapMarker == null) return;

        if (mapMarker.IsActive) return;

        mapMarker.IsActive = true;
        AreaNotification.instance.AddNotification(mapMarker);
    }
}
