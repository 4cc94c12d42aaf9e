/*
 * Registers a powered teleporter with the building base at its position, gives a landing point
 * just above itself when a teleport is used, and shows a bolt icon while it has no power. Start
 * looks up the base, the energy component and the player references. OnDestroy unregisters only if
 * Start managed to register. Interacting just posts a notification that points the player to the
 * map.
 */
using UnityEngine;

public class BaseTeleporterInteraction : Interactable, IEnergyUser
{
    [SerializeField] private GameObject boltIcon;

    /// <summary>
    /// Mirrors the EnergyUser's hasEnergy flag, so callers treat the teleporter as usable only
    /// while it is powered.
    /// </summary>
    public bool IsActive => HasEnergy;

    private BuildingBase buildingBase;
    private EnergyUser energy;
    private Transform player;
    private PlayerController playerController;
    private CharacterController characterController;
    private bool isAdded;

    private bool HasEnergy => energy.hasEnergy;

    void Start()
    {
        Initialization();
    }
    private void Initialization()
    {
        buildingBase = BaseManager.FindBase(transform.position);
        energy = GetComponent<EnergyUser>();
        player = PlayerController.instance.transform;
        playerController = PlayerController.instance;
        characterController = player.GetComponent<CharacterController>();

        // The explicit null test and Unity's bool conversion together skip registration when no
        // base is found or the base object has been destroyed; isAdded records whether OnDestroy
        // must remove it later.
        if (buildingBase != null && buildingBase)
        {
            buildingBase.AddBaseTeleporter(this);
            isAdded = true;
        }
    }
    public override void Interaction()
    {
        base.Interaction();
        ShowNotification();
        EndInteraction();
    }
    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    public Vector3 UseTeleport(BiomeType biomeType)
    {
        // Energy is drawn before the position is returned; the result is 0.2 units above the
        // teleporter, e.g. a teleporter at (10, 0, 5) yields (10, 0.2, 5).
        energy.TakeEnergyInstant();
        PlaySound();
        return transform.position + new Vector3(0, 0.2f, 0);
    }
    private void OnDestroy()
    {
        if (isAdded)
        {
            buildingBase.RemoveBaseTeleporter(this);
        }
    }
    private void ShowNotification()
    {
        Message message = new Message
        {
            text = LanguageManager.GetNotification("Use Map", 45),
            icon = Notification.instance.Quest
        };
        Notification.instance.messages.Add(message);
    }
    private void PlaySound()
    {
        PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(MapMenu.instance.teleportSound);
    }
    public void GetEnergy(EnergyUser energyUser)
    {
        // The bolt is visible exactly when there is no energy.
        boltIcon.SetActive(HasEnergy == false);
    }
}
