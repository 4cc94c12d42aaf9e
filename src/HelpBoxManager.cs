/*
 * Holds the help box visibility flag in a singleton set in Awake and broadcasts changes. Each
 * IsActive assignment, even to the same value, invokes the status callback, and HideWindow invokes
 * the hide callback.
 */
using UnityEngine;

public class HelpBoxManager : MonoBehaviour
{
    private bool isActive = true;
    public bool IsActive { get { return isActive; } set { isActive = value; onHelpBoxStatusChangedCallback?.Invoke(IsActive); } }

    public delegate void OnHelpBoxStatusChanged(bool active);
    public OnHelpBoxStatusChanged onHelpBoxStatusChangedCallback;

    public delegate void OnHelpBoxHide();
    public OnHelpBoxHide onHelpBoxHideCallback;

    public static HelpBoxManager instance;

    public void HideWindow()
    {
        onHelpBoxHideCallback?.Invoke();
    }

    private void Awake()
    {
        instance = this;
    }
}
