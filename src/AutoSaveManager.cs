/*
 * Saves the game automatically at two moments, a new day and a teleport, but only when a set of
 * checks passes. The new-day path waits one second and then keeps retrying once a second until the
 * player is healthy, fed and has oxygen, is not interacting and is not being chased. The teleport
 * path runs fewer checks and gives up at once if they fail. Both paths share the 30-second gap
 * held in lastAutoSaveTime. Save builds the data on the main thread and writes the JSON file on a
 * new thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public class AutoSaveManager : MonoBehaviour
{
    public static AutoSaveManager instance;
    /// <summary>
    /// Seconds since level load at the last auto save. It starts at 0, so no auto save can happen
    /// in the first 30 seconds after a level loads.
    /// </summary>
    public float lastAutoSaveTime;

    private void Awake()
    {
        instance = this;    
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void NextDayAutoSave()
    {
        StartCoroutine(AutoSaveNextDayCoroutine());
    }

    /// <summary>
    /// Each failed check starts a fresh copy of this coroutine, so attempts repeat one second apart
    /// until a save succeeds.
    /// </summary>
    IEnumerator AutoSaveNextDayCoroutine()
    {
        yield return new WaitForSeconds(1);

        if (CanSaveGameAfterNextDay())
        {
            Save();
            Debug.Log("Game Saved!");
        }
        else
        {
            StartCoroutine(AutoSaveNextDayCoroutine());
        }
    }
    bool CanSaveGameAfterNextDay()
    {
        if (Time.timeScale <= 0.1f)
            return false;

        PlayerStats playerStats = PlayerStats.instance;

        if (playerStats.currentHealth <= 5 || playerStats.currentHunger <= 5 || playerStats.currentOxygen <= 5)
            return false;

        if (InteractionInfo.instance.currentInteraction != null)
            return false;

        if (SpawnerManager.instance.chasingEnemies.Count > 0)
            return false;

        if (!LastSaveTime())
            return false;

        return true;
    }


    public void TeleportAutoSave()
    {
        if (CanSaveGameAfterTeleport())
        {
            Save();
        }
    }

    bool CanSaveGameAfterTeleport()
    {
        if (Time.timeScale <= 0.1f)
            return false;

        PlayerStats playerStats = PlayerStats.instance;

        if (playerStats.currentHealth <= 5 || playerStats.currentHunger <= 5 || playerStats.currentOxygen <= 5)
            return false;

        if (!LastSaveTime())
            return false; 

        return true;
    }

    private void Save()
    {
        DataContainer data;
        string path = null;
        // CheckAutosave fills path by reference when it returns true; otherwise a new path is
        // generated for the save.
        if (SaveManager.CheckAutosave(ref path))
        {
            data = SaveData.QuickAutoSave(path, true);
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            
            data = SaveData.QuickAutoSave(path, false);
        }

        // save in background, not to interrupt the flow
        Thread thread = new Thread(() => SaveInBackground(path, data));
        thread.Start();

        // This is set before the background write finishes, so the 30-second gap counts from the
        // request, not from a completed write.
        lastAutoSaveTime = Time.timeSinceLevelLoad;

        string autoSaveText = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(autoSaveText, Notification.instance.Quest);
    }

    void SaveInBackground(string path, DataContainer data)
    {
        try
        {
            string json = JsonUtility.ToJson(data);
            File.CreateText(path).Close();
            File.WriteAllText(path, json);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log("AutoSave Error!");
        }
    }


    bool LastSaveTime()
    {
        // The gap must be strictly more than 30 seconds: after a save at 10 s, the next one is
        // allowed only after 40 s.
        if (Time.timeSinceLevelLoad - lastAutoSaveTime > 30)
            return true;
        else
            return false;
    }
}
