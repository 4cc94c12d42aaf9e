using UnityEngine;

/// <summary>
/// Says whether the player may use the world now: not while paused, in the player menu, in a
/// tutorial window, dead, at a table or inside another interaction.
/// </summary>
public class ActiveManager : MonoBehaviour
{
    public static ActiveManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fight mode also blocks interaction, because its attack uses the same click.
    /// </summary>
    public bool CanInteract()
    {
        return CanUseFightMode() && !FightMode.instance.isActive;
    }

    public bool CanUseFightMode()
    {
        if (PauseMenu.instance.pause) return false;
        if (PlayerMenu.instance.showing) return false;
        if (TutorialManager.instance.HasOpenMessage) return false;
        if (PlayerStats.instance.isDead) return false;
        if (TableMenu.instance.active) return false;
        if (InteractionInfo.instance.currentInteraction != null) return false;

        return true;
    }
}
