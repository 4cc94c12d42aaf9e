/*
 * An interactable switch that activates a camp once, and only while baseCenter sits above the
 * height of the current oxygen level. CheckCanActive runs at Start and on every oxygen change,
 * updating canActive and showing the sign only for camps that are inactive and can be activated.
 * Activation plays the switch and lamp animations and a sound, hides the sign, posts a
 * notification and completes the current camp subquest when its base_id equals baseID.
 */
using UnityEngine;

public class BaseInteraction : Interactable
{
    [Space(10)]
    public bool isActive;
    public int baseID;
    public Transform baseCenter;
    public float radius;

    [Space(10)]
    public GameObject baseLamp;
    public GameObject sign;

    [Space(10)]
    public AudioClip switchSound;

    private bool canActive;

    private Animator animatorSwitch;
    private Animator animatorLamp;
    private AudioSource audioSource;

    private void Start()
    {
        CheckCanActive();

        animatorSwitch = GetComponent<Animator>();
        animatorLamp = baseLamp.GetComponent<Animator>();
        // The switch sound plays through the player's AudioSource rather than one on this object.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        Oxygen.instance.onOxygenChangedCallback += CheckCanActive;
    }

    public override void Interaction()
    {
        base.Interaction();

        ActiveBase();

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void ActiveBase() {
        // If the camp is already active or fails the height check, interacting does nothing, and
        // Interaction still ends normally.
        if (this.isActive || !this.canActive) {
            return;
        }

        this.animatorSwitch.SetTrigger("Switch");
        this.animatorLamp.SetTrigger("Active");

        this.isActive = true;

        this.sign.SetActive(false);
        this.audioSource.PlayOneShot(switchSound, (float)0.4);

        var notification = Notification.instance;
        var newCampMessage = LanguageManager.GetNotification("New camp discovered", 14);
        notification.AddNotification(newCampMessage, notification.Hammer);

        CheckCampQuest();
    }

    void CheckCanActive()
    {
        Oxygen oxygen = Oxygen.instance;
        float playerY = this.baseCenter.transform.position.y;
        float lavaLevel = oxygen.oxygenLevels[oxygen.currentLevel].height;

        // The comparison is strict: a center exactly at the level height counts as unable to
        // activate.
        if (playerY > lavaLevel)
        {
            this.canActive = true;
        }
        else
        {
            this.canActive = false;
        }

        // The sign shows only for a camp that is inactive and able to activate, so after
        // activation it stays hidden through later oxygen changes.
        var activeSign = !this.isActive && this.canActive;
        this.sign.SetActive(activeSign);
    }

    void CheckCampQuest()
    {
        var currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null) {
            return;
        }

        // This is an exact type match, so a subclass of SubquestCamp wouldn't be completed here.
        if (currentSubquest.GetType() != typeof(SubquestCamp))
        {
            return;
        }

        var hasBase = ((SubquestCamp)currentSubquest).base_id == baseID 
            ? true : false;

        if (hasBase)
        {
            QuestCheck.SetSubquestDone();
        }
    }
}
