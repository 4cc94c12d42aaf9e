/*
 * Switch that, when used or restored from a save, fires optional animator triggers on itself and
 * on a separate door object. An empty trigger name skips that animator.
 */
using UnityEngine;

public class SwitchDoor : SwitchInteraction
{
    public GameObject door;
    public string triggerSwitch;
    public string triggerDoor;

    private Animator animatorSwitch;
    private Animator animatorDoor;

    protected override void Start()
    {
        base.Start();
        Initialization();
    }

    public override void Action()
    {
        Open();
    }

    private void Open()
    {
        // Both animators are fetched again on each call, so they are set even if Open runs before
        // Start has.
        Initialization();

        if (!string.IsNullOrEmpty(triggerSwitch))
        {
            animatorSwitch.SetTrigger(triggerSwitch);
        }

        if (!string.IsNullOrEmpty(triggerDoor))
        {
            animatorDoor.SetTrigger(triggerDoor);
        }
    }

    private void Initialization()
    {
        animatorSwitch = GetComponent<Animator>();
        animatorDoor = door.GetComponent<Animator>();
    }

    public override void ActionLoad()
    {
        Open();
    }
}
