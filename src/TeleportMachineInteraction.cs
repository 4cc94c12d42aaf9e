using UnityEngine;

/// <summary>
/// Fast-travel machine in the world: using it switches it on for good, after which its map marker
/// can take the player here (with the teleport part in the quest inventory). Saved by id.
/// </summary>
public class TeleportMachineInteraction : Interactable
{
    public int id;
    public AudioClip activeSound;
    public GameObject activeEffect;

    private bool _isActive;
    private AudioSource audioSource;

    /// <summary>
    /// The effect follows the active state both ways.
    /// </summary>
    public bool isActive
    {
        get { return _isActive; }
        set
        {
            _isActive = value;
            activeEffect.SetActive(_isActive);
        }
    }

    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        if (isActive)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        Active();
        EndInteraction();
    }

    private void Active()
    {
        if (activeSound != null)
        {
            audioSource.PlayOneShot(activeSound);
        }
        isActive = true;
    }

    public void Load(TeleportMachineData data)
    {
        isActive = data.isActive;
    }

    void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
