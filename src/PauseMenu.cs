using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// In-game pause: the Pause button stops time and shows pauseGUI with its Save, Load, Settings and
/// Exit panels; Resume hides it and puts time back as it was.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    [Header("Pause")]
    public bool pause;
    public GameObject pauseGUI;

    [Header("Panels")]
    public GameObject mainMenu;
    public GameObject saveMenu;
    public GameObject loadMenu;
    public GameObject settingsMenu;
    public GameObject exitMenu;

    [Space(10f)]
    public GameObject videoSettings;
    public GameObject controlSettings;
    public GameObject audioSettings;

    [Header("Save Preview")]
    public Animator savePreviewAnimator;
    public AspectRatioFitter aspectRatioFitter;

    private float lastTimeScale = 1f;

    private Player player { get { return ReInput.players.GetPlayer(0); } }

    public static PauseMenu instance;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (player.GetButtonDown("Pause"))
        {
            if (pause)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Pause()
    {
        pause = true;
        // The time scale in use is kept, so an open player menu stays slowed after Resume.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        Back();
        pauseGUI.SetActive(true);
    }

    /// <summary>
    /// pauseGUI is hidden at once, so a screenshot taken after this call does not show it.
    /// </summary>
    public void Resume()
    {
        pause = false;
        pauseGUI.SetActive(false);
        savePreviewAnimator.SetBool("Show", false);

        Time.timeScale = lastTimeScale;
    }

    #region PauseMenu
    public void Save()
    {
        HideSubMenu();
        SaveMenu.instance.GenerateSaveMenu();
        saveMenu.SetActive(true);
    }

    public void Load()
    {
        HideSubMenu();
        LoadMenu.instance.GenerateLoadMenu();
        loadMenu.SetActive(true);
    }

    public void Settings()
    {
        HideSubMenu();
        HideSubSettings();

        settingsMenu.SetActive(true);
        videoSettings.SetActive(true);
    }

    public void Exit()
    {
        HideSubMenu();
        exitMenu.SetActive(true);
    }

    /// <summary>
    /// Time runs again before the Menu scene loads, since the menu's music fade uses scaled time.
    /// </summary>
    public void ExitToMenu()
    {
        pause = false;
        Time.timeScale = 1f;
        SceneManager.LoadSceneAsync("Menu");
    }

    #region SubMenu
    private void HideSubMenu()
    {
        mainMenu.SetActive(false);
        saveMenu.SetActive(false);
        loadMenu.SetActive(false);
        settingsMenu.SetActive(false);
        exitMenu.SetActive(false);
        savePreviewAnimator.SetBool("Show", false);
    }

    public void Back()
    {
        HideSubMenu();
        mainMenu.SetActive(true);
    }
    #endregion

    #region SubSettings
    private void HideSubSettings()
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
}
