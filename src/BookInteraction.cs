/*
 * Consumable book that raises one of four player skill counters by one when used. It then shows a
 * "+1" notification with a book icon in that skill's colour, plays the player's notification
 * sound, records its own position as destroyed and removes itself. Load only destroys the object,
 * so a book whose position was recorded is gone after a load.
 */
using UnityEngine;

public class BookInteraction : Interactable, ISave
{
    public enum SkillType { Blacksmithing, Alchemy, Technology, Management }
    public SkillType skillType;

    public override void Interaction()
    {
        base.Interaction();

        AddSkillPoint();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    /// <summary>
    /// Only the branch matching skillType changes a skill. The sound, the save and the removal run
    /// after the branches whatever the type.
    /// </summary>
    private void AddSkillPoint()
    {
        Notification notification = Notification.instance;

        PlayerSkills playerSkills = PlayerSkills.instance;

        if (skillType == SkillType.Blacksmithing)
        {
            playerSkills.blacksmithing += 1;
            AddNotification("+1 " + LanguageManager.GetNotification("Blacksmithing",17), notification.yellowBook);
        }
        else if (skillType == SkillType.Alchemy)
        {
            playerSkills.alchemy += 1;
            AddNotification("+1 " + LanguageManager.GetNotification("Alchemy", 18), notification.greenBook);
        }
        else if (skillType == SkillType.Technology)
        {
            playerSkills.technology += 1;
            AddNotification("+1 " + LanguageManager.GetNotification("Technology", 19), notification.redBook);
        }
        else if (skillType == SkillType.Management)
        {
            playerSkills.management += 1;
            AddNotification("+1 " + LanguageManager.GetNotification("Management", 50), notification.blueBook);
        }

        playerSkills.PlayNotificationSound();

        // The position is recorded before Destroy so that the save system can remove this same
        // book again through Load.
        Save();
        Destroy(gameObject);
    }

    private void AddNotification(string text, Texture texture)
    {
        Notification.instance.AddNotification(text, texture);
    }

    /// <summary>
    /// The save system identifies removed objects by their world position in destroyedItems, not by
    /// an id.
    /// </summary>
    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }
}
