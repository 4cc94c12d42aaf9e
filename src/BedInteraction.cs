/*
 * Lets the player sleep through the night. When the time of day is late enough, it fades the
 * screen and jumps the clock to early morning. It then optionally refills health, refreshes
 * spawners and vegetation, and autosaves once the day counter has advanced. At an earlier hour it
 * only shows a refusal notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BedInteraction : Interactable
{
    public Texture icon;
    public bool renewHealth;
    void Start()
    {

    }
    public override void Interaction()
    {
        base.Interaction();
        // Sleeping is allowed only when currentTime is 0.5 or more, i.e. in the second half of the
        // cycle.
        if (CheckTime() == false)
        {
            ShowNotification();
            EndInteraction();
            return;
        }
        FadeManager.instance.ShowFullFade();
        // The half-second delay lets the full fade cover the screen before the clock jumps.
        Invoke("SleepToDawn", 0.5f);
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    private bool CheckTime()
    {
        if (DayNightCycle.instance.currentTime >= 0.5f) return true;
        return false;
    }
    private void RenewPlayerHealth()
    {
        if (renewHealth == false) return;
        PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
    }
    private void SleepToDawn()
    {
        // The day is captured before the time is reset so SaveCoroutine can tell when the counter
        // moves on.
        int currentDay = DayNightCycle.instance.day;
        DayNightCycle.instance.currentTime = 0.11f;
        RenewPlayerHealth();
        SpawnerManager.instance.RefreshSpawners();
        VegetationManager.instance.RefreshVegetation();
        StartCoroutine(SaveCoroutine(currentDay));
    }
    IEnumerator SaveCoroutine(int currentDay)
    {
        int day = DayNightCycle.instance.day;
        // Polls once per frame until day exceeds the captured value, so the autosave waits for the
        // day change instead of running on the same frame as the time jump.
        do
        {
            yield return new WaitForEndOfFrame();
            day = DayNightCycle.instance.day;
        } while (day <= currentDay);
        CreateAutosave();
    }

    private void ShowNotification()
    {
        string text = LanguageManager.GetNotification("You can't sleep now!", 15);
        Notification.instance.AddNotification(text, icon);
    }
    private void CreateAutosave()
    {
        SaveSystem.instance.AutoSave();
    }

}
