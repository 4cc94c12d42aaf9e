/*
 * Quest delivery spot that reveals one object, hides another and sets a bool parameter to true on
 * each listed animator. Action covers the change with a full-screen fade and applies it half a
 * second later. ActionLoad applies the same change at once when a save is restored.
 */
using UnityEngine;

public class GiveQuestShow : GiveQuestItem
{
    public GameObject showObject;
    public GameObject hideObject;

    [Space(10f)]
    public GiveQuestEvent[] giveQuestEvents;

    [System.Serializable]
    public class GiveQuestEvent
    {
        public Animator animator;
        public string parameter;

        public void ExecuteEvent()
        {
            // Events without an animator are skipped, so they can be left empty in the inspector.
            if (animator != null)
            {
                animator.SetBool(parameter, true);
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        // showObject is hidden only while the spot is inactive, so a delivery already marked
        // active is not undone here.
        if (!isActive)
        {
            showObject.SetActive(false);
        }
    }

    public override void Action()
    {
        FadeManager.instance.ShowFullFade();
        // The string must match the Show method's name for Invoke to find it.
        Invoke("Show", 0.5f);
    }

    private void Show()
    {
        if (showObject != null)
        {
            showObject.SetActive(true);
        }

        if (hideObject != null)
        {
            hideObject.SetActive(false);
        }

        foreach (var item in giveQuestEvents)
        {
            item.ExecuteEvent();
        }
    }

    public override void ActionLoad()
    {
        if (showObject != null)
        {
            showObject.SetActive(true);
        }

        if (hideObject != null)
        {
            hideObject.SetActive(false);
        }

        foreach (var item in giveQuestEvents)
        {
            item.ExecuteEvent();
        }
    }
}
