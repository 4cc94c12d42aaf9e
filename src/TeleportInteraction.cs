/*
 * Passage that moves the player to targetPlace. Interaction checks an optional TeleportPass, then
 * starts a full fade, freezes movement, plays a sound, turns off the UI control maps and schedules
 * Teleport half a second later. Teleport updates the day-night cycle's inside, dark, biome and
 * last-outside position, the map's position modes and the cave exit position. It then deactivates
 * spawners, moves the player with the CharacterController disabled, restores movement and UI, and
 * triggers an autosave.
 */
using UnityEngine;

public class TeleportInteraction : Interactable
{
    public Transform targetPlace;
    public bool inside;
    public bool isDark;
    public BiomeType biomeType;

    [Space(10f)]
    public AudioClip teleportSound;
    
    [Space(10f)]
    public TeleportPass teleportPass;

    [Space(10f)]
    public bool useOverwrittenPosition;
    public bool hasLockedPosition;


    private Transform player;
    private PlayerController playerController;
    private CharacterController characterController;

    private void Start()
    {
        player = PlayerController.instance.transform;
        playerController = PlayerController.instance;
        characterController = player.GetComponent<CharacterController>();
    }

    public override void Interaction()
    {
        base.Interaction();

        // Check Teleport Pass;
        if (!CanUseTeleport())
        {
            string text = LanguageManager.GetNotification("Not now...", 39);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        FadeManager.instance.ShowFullFade();
        playerController.canMove = false;
        PlaySound();

        // The string must match the Teleport method's name, and the move happens after the fade
        // has started.
        Invoke("Teleport", 0.5f);

        SetControllerMaps(false);

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private bool CanUseTeleport()
    {
        // With no pass assigned, the teleport is always allowed.
        if (teleportPass == null)
        {
            return true;
        }

        return teleportPass.CanUseTeleport;
    }

    private void Teleport()
    {
        // Going from inside to outside stores the destination as the last outside position. Going
        // from outside to inside stores this entrance's position, or the map's override. Moves
        // with hasLockedPosition set, or that keep the same inside state, leave it unchanged.
        if (!inside && DayNightCycle.instance.inside && !hasLockedPosition)
        {
            DayNightCycle.instance.lastOutsidePos = targetPlace.position;
        }
        else if (inside && !DayNightCycle.instance.inside && !hasLockedPosition)
        {
            DayNightCycle.instance.lastOutsidePos = GetNewLastOutsidePosition();

        }

        // This must run before inside is overwritten below, because it reads the state from before
        // the teleport.
        SetBeforeCavePosition();



        DayNightCycle.instance.inside = inside;
        DayNightCycle.instance.isDark = isDark;
        Map.instance.useLockedPlayerPosition = hasLockedPosition;
        Map.instance.useOverwrittenPosition = useOverwrittenPosition;



        DayNightCycle.instance.currentBiome = biomeType;
        SpawnerManager.instance.UnactiveSpawners();
        BaseNotification.instance.HideTime();

        // The controller is disabled around the move because an enabled CharacterController can
        // override a direct change of transform.position.
        characterController.enabled = false;
        player.transform.position = targetPlace.position;
        characterController.enabled = true;

        Oxygen.instance.RefreshFogOxygenEffect();

        playerController.canMove = true;
        SetControllerMaps(true);
        AutoSaveManager.instance.TeleportAutoSave();

    }

    private Vector3 GetNewLastOutsidePosition()
    {
        // The Map flags read here still hold the values from before this teleport, since Teleport
        // calls this before updating them. The overwritten vector is an offset from this entrance,
        // while the locked position is absolute.
        if (Map.instance.useOverwrittenPosition)
        {
            return Map.instance.overwrittenPositionVector + transform.position;
        }

        if (Map.instance.useLockedPlayerPosition)
        {
            return Map.instance.lockedPlayerPosition;
        }

        return transform.position;
    }

    private void SetBeforeCavePosition()
    {
        // Entering a dark area from outside records where the player stood, or a zero vector when
        // the map uses an overwritten position.
        if (!DayNightCycle.instance.inside && isDark)
        {
            CaveInstantExitManager.instance.lastBeforeCavePosition = Map.instance.useOverwrittenPosition ? Vector3.zero : player.transform.position;
        }
    }

    private void SetControllerMaps(bool value)
    {
        ControlMapsManager.instance.EnableUI = value;
    }

    private void PlaySound()
    {
        if (teleportSound != null)
        {
            PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(teleportSound, 0.5f);
        }

    }

}
