/*
 * Base class for one-time switches. canUse enables a switch and shows its mark; isActive records
 * that it was used and hides the mark. An interaction on an enabled, unused switch plays the
 * optional sound, marks it active, completes the current subquest and calls the subclass Action.
 * State is saved by switch_id through SwitchInteractionData, and Load calls ActionLoad for
 * switches saved as active.
 */
using UnityEngine;

public abstract class SwitchInteraction : Interactable
{
    private bool _canUse;
    public bool canUse
    {
        get { return _canUse; }
        set
        {
            _canUse = value;
            if (_canUse)
            {
                mark.SetActive(true);
            }
        }
    }

    private bool _isActive;
    public bool isActive
    {
        get { return _isActive; }
        set
        {
            _isActive = value;
            if (_isActive)
            {
                mark.SetActive(false);
            }
        }
    }

    public int switch_id;
    public AudioClip switchSound;
    public GameObject mark;

    private AudioSource audioSource;

    public abstract void Action();

    public abstract void ActionLoad();

    private void Awake()
    {
        // The setter changes the mark only for true, so this leaves the mark as it is in the scene
        // until canUse or isActive becomes true.
        isActive = false;
    }

    protected virtual void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        // A switch that is already used or not yet enabled shows "Nothing interesting..." and ends
        // without changing anything.
        if (isActive || !canUse)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        Active();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private void Active()
    {
        if (switchSound != null)
        {
            audioSource.PlayOneShot(switchSound);
        }
        isActive = true;
        // The subquest is completed before Action runs, and without checking which kind of
        // subquest is current.
        QuestCheck.SetSubquestDone();
        Action();
    }

    private void LoadSwitch()
    {
    }

    public SwitchInteractionData GetData()
    {
        SwitchInteractionData data = new SwitchInteractionData();

        data.id = switch_id;
        data.isActive = isActive;
        data.canUse = canUse;
        return data;
    }

    public void Load(SwitchInteractionData data)
    {
        // canUse is applied before isActive, so a switch saved as both usable and active ends with
        // its mark hidden.
        canUse = data.canUse;
        isActive = data.isActive;

        if (isActive)
        {
            ActionLoad();
        }
    }

    private void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
