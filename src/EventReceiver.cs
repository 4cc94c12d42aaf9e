/*
 * Its private, parameterless RefreshBar refreshes the PlayerStats health and hunger displays.
 */
using UnityEngine;

public class EventReceiver : MonoBehaviour
{
    private void RefreshBar()
    {
        PlayerStats.instance.RefreshHealth();
        PlayerStats.instance.RefreshHunger();
    }
    
}
