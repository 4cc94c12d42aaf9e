using Rewired;
using UnityEngine;

/// <summary>
/// The in-game menu: the Inventory, Journal and Map buttons open it on their window, and the same
/// button again closes it. While it shows, time is slowed and the player's controls are off.
/// </summary>
public class PlayerMenu : MonoBehaviour
{
    [Header("Windows")]
    public GameObject mainWindow;
    public GameObject characterWindow;
    public GameObject journalWindow;
    public GameObject mapWindow;

    [Space(10f)]
    public float menuTimeScale = 0.1f;

    [HideInInspector]
    public bool showing;

    private GameObject currentWindow;

    private Player player { get { return ReInput.players.GetPlayer(0); } }

    public static PlayerMenu instance;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (PauseMenu.instance.pause)
        {
            return;
        }

        if (player.GetButtonDown("Inventory"))
        {
            ToggleWindow(characterWindow);
        }
        else if (player.GetButtonDown("Journal"))
        {
            ToggleWindow(journalWindow);
        }
        else if (player.GetButtonDown("Map"))
        {
            ToggleWindow(mapWindow);
        }
    }

    private void ToggleWindow(GameObject window)
    {
        if (showing && currentWindow == window)
        {
            HideMenu();
            return;
        }

        ShowWindow(window);
    }

    private void ShowWindow(GameObject window)
    {
        if (!showing)
        {
            showing = true;
            Time.timeScale = menuTimeScale;
            ControlMapsManager.instance.EnableDefault = false;
            mainWindow.SetActive(true);
        }

        CloseWindow();

        currentWindow = window;
        window.SetActive(true);

        if (window == characterWindow)
        {
            CharacterMenu.instance.activeMenu = true;
            // The player preview uses the menu materials while the character window is open.
            PlayerArmor.instance.ChangeMaterials(false);
            PlayerBackpackExtensions.instance.ChangeMaterials(false);
        }
        else if (window == journalWindow)
        {
            JournalMenu.instance.Active();
        }
        else if (window == mapWindow)
        {
            Map.instance.Refresh();
        }
    }

    private void CloseWindow()
    {
        if (currentWindow == null)
        {
            return;
        }

        currentWindow.SetActive(false);

        if (currentWindow == characterWindow)
        {
            CharacterMenu.instance.activeMenu = false;
            PlayerArmor.instance.ChangeMaterials(true);
            PlayerBackpackExtensions.instance.ChangeMaterials(true);
        }

        currentWindow = null;
    }

    private void HideMenu()
    {
        CloseWindow();
        mainWindow.SetActive(false);

        showing = false;
        Time.timeScale = 1f;
        ControlMapsManager.instance.EnableDefault = true;
    }

    /// <summary>
    /// Closes the map and the menu after a teleport from the map.
    /// </summary>
    public void ExitMapMenu()
    {
        HideMenu();
    }
}
