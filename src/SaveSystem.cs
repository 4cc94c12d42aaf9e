/*
 * Front end for saving and loading. Awake gathers every Item asset. The save methods call SaveData
 * with a path from SaveManager, and only when the save reports success do they show a Game Saved
 * notification and record lastSaveTime. In a build, loading stores the path in the static savePath
 * and switches to the Load scene; a SaveSystem's Start loads from savePath whenever it is set, and
 * the static field outlives the scene change. Screenshots are taken with the pause menu hidden.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveSystem : MonoBehaviour
{
    [HideInInspector]
    public List<Item> allItems = new List<Item>();

    [HideInInspector]
    public List<Vector3> destroyedItems = new List<Vector3>();

    [HideInInspector]
    public List<Vector3> dugTrees = new List<Vector3>();

    [HideInInspector]
    public static string savePath;

    public static SaveSystem instance;

    public float lastSaveTime;

    public bool IsLevelDataLoading { get; set; }

    void Awake()
    {
        instance = this;
        // An empty path loads Item assets from all Resources folders at once.
        allItems = Resources.LoadAll("", typeof(Item)).Cast<Item>().ToList();
    }

    void Start()
    {
        if (savePath != null)
        {
            SaveData.Load(savePath);
        }
    }

    public void NewSave()
    {
        // The second Save argument is true for an existing path (OverwriteSave, or an existing
        // autosave) and false for a generated one. The third is true only from AutoSave.
        if (!SaveData.Save(SaveManager.GeneratePath("save"), false, false)) return;
        var message = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(message, Notification.instance.Quest);
        lastSaveTime = Time.timeSinceLevelLoad;
    }

    public void OverwriteSave(string path)
    {
        if (!SaveData.Save(path, true, false)) return;
        var message = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(message, Notification.instance.Quest);
        lastSaveTime = Time.timeSinceLevelLoad;
    }

    public void AutoSave()
    {
        string path = null;
        // CheckAutosave fills path when an autosave exists, and that file is overwritten;
        // otherwise a new path is generated.
        if (SaveManager.CheckAutosave(ref path))
        {
            if (!SaveData.Save(path, true, true)) return;
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            if (!SaveData.Save(path, false, true)) return;
        }

        var message = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(message, Notification.instance.Quest);
        lastSaveTime = Time.timeSinceLevelLoad;
    }

    public void QuickAutoSave()
    {
        string path = null;
        if (SaveManager.CheckAutosave(ref path))
        {
            // This makes the same path choice as AutoSave, but the result is unchecked, and no
            // notification or lastSaveTime update follows.
            SaveData.QuickAutoSave(path, true);
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            SaveData.QuickAutoSave(path, false);
        }
    }

    public void LoadSave(string path)
    {
        // The editor loads straight into the current scene, while builds go through the Load
        // scene.
        if (Application.isEditor)
        {
            SaveData.Load(path);
        }
        else
        {
            savePath = path;
            StartCoroutine(LoadCoroutine());
        }
    }

    public void TakeScreenshot(string path)
    {
        StartCoroutine(ScreenshotCoroutine(path));
    }

    IEnumerator ScreenshotCoroutine(string path)
    {
        bool hasPuseMenu = PauseMenu.instance.pauseGUI.activeSelf;
        PauseMenu.instance.pauseGUI.SetActive(false);
        // Waiting for end of frame lets the hidden menu drop out of the frame before capture.
        yield return new WaitForEndOfFrame();

        // A path that is not an existing file is treated as relative to the Images folder under
        // persistentDataPath.
        if (!File.Exists(path))
        {
            string folderPath = Path.Combine(Application.persistentDataPath, "Images");
            path = Path.Combine(folderPath, path);
        }


        ScreenCapture.CaptureScreenshot(path);
        // The menu is reopened and Resume is called only if the menu was showing before the
        // capture.
        if (hasPuseMenu)
        {
            PauseMenu.instance.pauseGUI.SetActive(true);
            PauseMenu.instance.Resume();
        }
    }

    IEnumerator LoadCoroutine()
    {
        var operation = SceneManager.LoadSceneAsync("Load");
        // Activation is held back until the fade has had 1.2 realtime seconds to play, and then
        // the scene switches.
        operation.allowSceneActivation = false;

        FadeManager.instance.ShowFadeInEffect();
        yield return new WaitForSecondsRealtime(1.2f);
        operation.allowSceneActivation = true;
    }
}
