/*
 * A clickable map icon for one area. IsActive switches its texture and registers the area with Map
 * as discovered. Hovering shows the area's name, or an undiscovered text, through MapMenu and
 * brightens the icon. A click teleports the player when a teleport is allowed. The teleport uses
 * the base teleporter's target or the marker's world position. It also updates DayNightCycle's
 * inside flag and biome, resets spawners and base state, and closes the map menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapMarker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Settings")]
    public Texture2D activeIcon;
    public Texture2D unactiveIcon;
    [Space(10f)]
    public int id;
    /// <summary>
    /// This field hides the inherited Object.name and is separate from the GameObject's name;
    /// SetMarkerName and OnPointerEnter write it.
    /// </summary>
    public string name;
    public Transform worldPos;
    public Transform lastPositionMap;
    [Space(10f)]
    public BiomeType biomeType;
    [Space(10f)]
    public TeleportMachineInteraction teleportMachine;
    public BuildingBase buildingBase;

    [Space(10f)]
    public bool useOverwrittenPosition;

    bool _isActive;
    RawImage icon;
    CharacterController characterController;
    Transform player;

    public bool HasTeleportMachine => teleportMachine != null;
    public bool IsBase => buildingBase != null;
    /// <summary>
    /// The setter refreshes the icon right away, so becoming active also adds the area to Map.
    /// </summary>
    public bool IsActive
    {
        get => _isActive;
        set
        {
            _isActive = value;
            RefreshMarkerIcon();
        }
    }

    void Start()
    {
        SetMarkerName();
        icon = GetComponent<RawImage>();
        player = PlayerController.instance.transform;
        characterController = PlayerController.instance.GetComponent<CharacterController>();

        RefreshMarker();
    }

    // COMPUTED FIELDS
    bool HasTeleporter
    {
        get
        {
            if (!HasTeleportMachine) return false;

            // Needs both an active machine and the teleport part in the quest inventory.
            return teleportMachine.isActive && QuestInventory.instance.CheckItem(ItemID.item_teleport_part);
        }
    }

    bool HasBaseTeleporter
    {
        get
        {
            if (!IsBase) return false;

            return buildingBase.HasActiveTeleporter;
        }
    }

    /// <summary>
    /// In the editor, or once the console unlocks the map, any marker with worldPos can be used.
    /// </summary>
    bool CanUseTeleport => Application.isEditor || HasTeleporter || HasBaseTeleporter || ConsoleManager.instance.mapUnlocked;

    void RefreshMarker()
    {
        MapMenu.instance.mapText = null;
        // The icon is dimmed to 70% alpha, the same state OnPointerExit restores.
        icon.color = new Color(1f, 1f, 1f, 0.7f);
        RefreshMarkerIcon();
    }

    void RefreshMarkerIcon()
    {
        // The icon is fetched lazily because the IsActive setter can run before Start.
        if (icon == null)
        {
            icon = GetComponent<RawImage>();
        }

        if (_isActive)
        {
            icon.texture = activeIcon;
            Map.instance.AddArea(this);
            return;
        }

        icon.texture = unactiveIcon;
    }

    void SetMarkerName()
    {
        string nameAsString = LanguageManager.GetLangText(id, LangType.Menu);
        // Without a translation, the name set in the inspector is kept.
        if (string.IsNullOrEmpty(nameAsString)) return;

        name = nameAsString;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (worldPos == null || !CanUseTeleport)
        {
            return;
        }

        Vector3 worldOffset = worldPos.position + new Vector3(0, 10, 0);
        // The camera is placed 10 units above the destination before the player moves.
        ThirdPersonCamera.instance.transform.position = worldOffset;

        if (HasTeleportMachine)
        {
            // Map.RefreshPlayerMarker shows the player at this outside position while inside is
            // true.
            DayNightCycle.instance.lastOutsidePos = lastPositionMap.position;
            DayNightCycle.instance.inside = true;
            DayNightCycle.instance.isDark = false;

            AudioClip audio = MapMenu.instance.teleportSound;
            PlayerController.instance
                .GetComponent<AudioSource>()
                .PlayOneShot(audio);
        }
        else
        {
            DayNightCycle.instance.inside = false;
            DayNightCycle.instance.isDark = false;
        }

        if (HasBaseTeleporter)
        {
            // A base teleporter supplies its own landing point for this biome; otherwise the
            // player lands on worldPos.
            var targetPosition = buildingBase.BaseTeleporter.UseTeleport(biomeType);
            Teleport(targetPosition);
        }
        else
        {
            Teleport(worldPos.position);
        }
    }

    void Teleport(Vector3 targetPosition)
    {
        // Setup map
        Map.instance.useLockedPlayerPosition = false;
        // The locked map position is dropped, and the marker's own overwrite setting applies at
        // the destination.
        Map.instance.useOverwrittenPosition = useOverwrittenPosition;

        // Change biome
        DayNightCycle.instance.currentBiome = biomeType;
        Oxygen.instance.RefreshFogOxygenEffect();

        // Reset Spawner
        SpawnerManager.instance.UnactiveSpawners();
        BaseNotification.instance.HideTime();
        ConsoleManager.instance.currentBase = null;

        // Move
        characterController.enabled = false;
        player.transform.position = targetPosition;
        characterController.enabled = true;

        PlayerMenu.instance.ExitMapMenu();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (HasTeleportMachine)
        {
            string activeTeleportName = LanguageManager.GetNotification("Teleport ( Active )", NotificationString.HoveredMarkerTeleportActive);
            string unactiveTeleportName = LanguageManager.GetNotification("Teleport ( Unactive )", NotificationString.HoveredMarkerTeleportUnactive);

            // Teleport markers rename themselves on every hover to reflect the machine's current
            // state.
            name = teleportMachine.isActive ? activeTeleportName : unactiveTeleportName;
        }

        string mapText;
        if (_isActive)
        {
            mapText = name;
        }
        else
        {
            string unmapped = LanguageManager.GetNotification("Undiscovered Area", NotificationString.UndiscoveredArea);
            mapText = unmapped;
        }

        MapMenu.instance.mapText = mapText;
        icon.color = Color.white;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MapMenu.instance.mapText = null;
        icon.color = new Color(1f, 1f, 1f, 0.7f);
    }
}
