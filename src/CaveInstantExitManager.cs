/*
 * Returns the player from a cave to lastBeforeCavePosition. Teleport starts a full fade and
 * freezes movement. Half a second later, StartTeleport moves the player, restores outdoor lighting
 * state, spawners, time display and fog, and then lets the player move again. A zero vector in
 * lastBeforeCavePosition marks that no position is stored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CaveInstantExitManager : MonoBehaviour
{
    [SerializeField] private GameObject caveButtonUI;
    public Vector3 lastBeforeCavePosition;

    private bool _active;
    /// <summary>
    /// The flag is always stored, but the button's visibility changes only while a position is
    /// stored; with a zero position, the button keeps whatever state it had.
    /// </summary>
    public bool Active
    {
        get { return _active; }
        set
        {
            _active = value;

            if (!Compare.Vector(lastBeforeCavePosition, Vector3.zero))
            {
                caveButtonUI.SetActive(_active);
            }
        }
    }

    private Transform player;
    private PlayerController playerController;
    private CharacterController characterController;

    // INSTANCE
    public static CaveInstantExitManager instance;
    /// <summary>
    /// Only the first instance registers; a later one stays alive but is never referenced through
    /// instance.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        player = PlayerController.instance.transform;
        playerController = PlayerController.instance;
        // The CharacterController is cached so StartTeleport can switch it off around the position
        // change.
        characterController = player.GetComponent<CharacterController>();
    }

    public void Teleport()
    {
        // Both guards must pass before the fade starts, so an inactive manager or an unset
        // position leaves the screen and the player's movement untouched.
        if (!Active)
        { 
            return;
        }

        if (Compare.Vector(lastBeforeCavePosition, Vector3.zero))
        { 
            return;
        }

        FadeManager.instance.ShowFullFade();
        playerController.canMove = false;
        // Invoke looks the method up by its string name, so renaming StartTeleport would make this
        // call find nothing; the 0.5 s delay lets the fade cover the screen before the move.
        Invoke("StartTeleport", 0.5f);
    }

    private void StartTeleport()
    {
        // A normalized vector is zero only for a zero or near-zero vector, so this repeats the
        // unset-position check at the moment of the move.
        if (Compare.Vector(lastBeforeCavePosition.normalized, Vector3.zero))
        {
            return;
        }

        DayNightCycle.instance.inside = false;
        DayNightCycle.instance.isDark = false;

        SpawnerManager.instance.UnactiveSpawners();

        BaseNotification.instance.HideTime();

        // An enabled CharacterController overrides direct writes to the transform's position, so
        // it is switched off for the write and back on afterwards.
        characterController.enabled = false;
        player.transform.position = lastBeforeCavePosition;
        characterController.enabled = true;

        // The fog and oxygen effect is refreshed only after the position and the inside and isDark
        // flags have changed, so the refresh sees the outdoor state.
        Oxygen.instance.RefreshFogOxygenEffect();
        playerController.canMove = true;
    }
}
