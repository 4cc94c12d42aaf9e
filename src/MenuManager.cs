/*
 * Runs the main menu. It sets the cursor, shows the prologue window and fades music in on start.
 * It switches between the main, load and settings panels and their settings tabs. It builds the
 * save slot list from SaveManager. Every load entry point sets SaveSystem.savePath, fades music
 * out, swaps to the loading UI, and hands over to the MenuLoad on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject mainUI;
    public GameObject loadingUI;

    [Header("Settings")]
    public GameObject settingsMenu;

    [Space(10f)]
    public GameObject videoSettings;
    public GameObject controlSettings;
    public GameObject audioSettings;

    [Header("Main Menu")]
    public GameObject mainMenu;
    public GameObject loadMenu;
    public GameObject languageBox;

    [Space(10f)]
    public RawImage imagePreview;
    public Animator savePreviewAnimator;
    public AspectRatioFitter aspectRatioFitter;
    public AudioSource musicSource;

    [Header("Load Menu")]
    public Transform slotParent;
    public GameObject slotPrefab;

    [Header("Prologue Window")]
    public GameObject prologue_window;

    MenuLoad menuLoad;

    [Space(10f)]
    public Texture2D menuCursor;

    public static MenuManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        prologue_window.SetActive(true);

        // The hotspot is 15 by 9 pixels from the cursor image's top-left corner.
        Cursor.SetCursor(menuCursor, new Vector2(15f, 9f), CursorMode.Auto);
        // MenuLoad must sit on this same GameObject, or every load call fails here.
        menuLoad = GetComponent<MenuLoad>();

        StartCoroutine(PlayMusic(4f));
    }

    public void LoadGame()
    {
        // This clears the save path, as LoadNewGame does; only the path overload sets one.
        SaveSystem.savePath = null;

        StartCoroutine(EndMusic(1f));
        mainUI.SetActive(false);

        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    public void LoadNewGame()
    {
        SaveSystem.savePath = null;

        StartCoroutine(EndMusic(1f));
        mainUI.SetActive(false);

        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    public void LoadGame(string path)
    {
        // The path comes from the clicked LoadSlotMenu.
        SaveSystem.savePath = path;

        StartCoroutine(EndMusic(1f));
        mainUI.SetActive(false);

        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    #region MainMenu
    public void Settings()
    {
        HideSubMenu();
        HideSubSettings();

        settingsMenu.SetActive(true);
        // Settings always open on the video tab.
        videoSettings.SetActive(true);
    }

    public void Load()
    {
        HideSubMenu();
        // The list is rebuilt on every open, so deleted or new saves show.
        GenerateLoadMenu();
        loadMenu.SetActive(true);
        languageBox.SetActive(false);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    #region SubMenu

    void HideSubMenu()
    {
        mainMenu.SetActive(false);
        loadMenu.SetActive(false);
        settingsMenu.SetActive(false);
    }

    public void Back()
    {
        HideSubMenu();
        mainMenu.SetActive(true);
        // This restores the language box that Load hides.
        languageBox.SetActive(true);
    }
    #endregion

    #region SubSettings
    void HideSubSettings()
    {
        videoSettings.SetActive(false);
        audioSettings.SetActive(false);
        controlSettings.SetActive(false);
    }

    public void VideoMenu()
    {
        HideSubSettings();
        videoSettings.SetActive(true);
    }

    public void ControlMenu()
    {
        HideSubSettings();
        controlSettings.SetActive(true);
    }

    public void AudioMenu()
    {
        HideSubSettings();
        audioSettings.SetActive(true);
    }
    #endregion
    #endregion

    IEnumerator PlayMusic(float time)
    {
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            // SmoothStep eases in and out. With time 4, one second in gives 0.15625 and two
            // seconds in gives 0.5. The loop stops just short of 1, and the volume stays at the
            // last value set.
            float value = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            musicSource.volume = value;
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator EndMusic(float time)
    {
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            // This mirrors PlayMusic, falling from 1 toward 0 over time.
            float value = Mathf.SmoothStep(1f, 0f, elapsedTime / time);
            musicSource.volume = value;
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    #region SLOTS
    public void GenerateLoadMenu()
    {
        List<DataContainer> allSaves = SaveManager.GetSaveList();
        // Old slots are destroyed before new ones are created, so the list never doubles.
        AllObjects.DestroyInsideParent(slotParent);

        for (int i = 0; i < allSaves.Count; i++)
        {
            LoadSlotMenu loadSlot = Instantiate(slotPrefab, slotParent, false).GetComponent<LoadSlotMenu>();

            // Data
            var data = allSaves[i];


            // Description
            loadSlot.SetDescription(i + 1, data);

            // Path
            loadSlot.path = data.saveInfo.path;


            // Image
            loadSlot.imageName = data.saveInfo.imagePath;
        }
    }
    #endregion
}
