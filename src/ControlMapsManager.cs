/*
 * Turns the "UI" and "Default" map categories for player 0 on or off. Each property setter stores
 * the flag and applies it at once through SetControlMaps. Awake publishes the component as the
 * static instance.
 */
using UnityEngine;

public class ControlMapsManager : MonoBehaviour
{
    [SerializeField] private bool _enableUI;
    [SerializeField] private bool _enableDefault;

    public bool EnableUI
    {
        get
        {
            return _enableUI;
        }
        set
        {
            _enableUI = value;

            SetControlMap("UI", _enableUI);
        }
    }

    public bool EnableDefault
    {
        get
        {
            return _enableDefault;
        }
        set
        {
            _enableDefault = value;

            SetControlMap("Default", _enableDefault);
        }
    }

    public static ControlMapsManager instance;

    private Rewired.Player player { get { return Rewired.ReInput.players.GetPlayer(0); } }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {

    }

    private void SetControlMap(string mapName, bool value)
    {
        // Enables or disables every map in the named category for this player.
        player.controllers.maps.SetMapsEnabled(value, mapName);
    }
}
