/*
 * Gate that opens once every linked GateRequired is done. Awake subscribes Refresh to each
 * requirement's change callback, so every change rechecks all of them. When all are done, IsActive
 * becomes true, which fires the "Open" trigger and the smoke particle. The current subquest is
 * then completed if it is a gate subquest with a matching GateID. Save and Load copy the active
 * flag and the per-requirement done flags through GateInteractionData, and OnEnable and OnDestroy
 * register the gate with the save reference container.
 */
using UnityEngine;

public class GateInteraction : Interactable
{
    public int GateID;

    private bool _IsActive;
    /// <summary>
    /// Setting true replays the open trigger and particle every time. Setting false only stores the
    /// flag and does not close the gate.
    /// </summary>
    public bool IsActive
    {
        get { return _IsActive; }
        set
        {
            _IsActive = value;
            if (_IsActive)
            {
                OpenGate();
                PlayParticle();
            }
        }
    }

    [SerializeField] private Animator gateAnimator;
    [SerializeField] private GateRequired[] gateRequireds;
    [SerializeField] private ParticleSystem smokeParticle;

    private void Awake()
    {
        Subscribe();
    }


    public override void Interaction()
    {
        base.Interaction();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        CheckCurrentSubquest();
    }

    private void Refresh()
    {
        CheckRequireds();
    }

    private void OpenGate()
    {
        gateAnimator.SetTrigger("Open");
    }

    private void PlayParticle()
    {
        smokeParticle?.Play();
    }

    /// <summary>
    /// Any unfinished requirement stops the check. For example, with 2 of 3 done the gate stays
    /// closed and no subquest is checked.
    /// </summary>
    private void CheckRequireds()
    {
        foreach (var item in gateRequireds)
        {
            if (!item.IsDone)
            {
                return;
            }
        }

        IsActive = true;
        CheckCurrentSubquest();
    }

    private void ActiveAllRequired()
    {
        foreach (var item in gateRequireds)
        {
            item.IsDone = true;
        }
    }

    private void Subscribe()
    {
        foreach (var item in gateRequireds)
        {
            item.OnGateRequiredChangedCallback += Refresh;
        }
    }

    private void CheckCurrentSubquest()
    {
        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            return;
        }

        // The exact type is compared, so only a current subquest of type SubquestGate can be
        // completed here.
        if (currentSubquest.GetType() != typeof(SubquestGate))
        {
            return;
        }

        if (((SubquestGate)currentSubquest).gateID == GateID)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    public GateInteractionData Save()
    {
        GateInteractionData data = new GateInteractionData();
        bool[] gateRequiredsDone = new bool[gateRequireds.Length];

        for (int i = 0; i < gateRequireds.Length; i++)
        {
            gateRequiredsDone[i] = gateRequireds[i].IsDone;
        }

        data.id = GateID;
        data.isActive = IsActive;
        data.isGateRequiredDone = gateRequiredsDone;
        return data;
    }

    public void Load(GateInteractionData data)
    {
        // A gate saved as active opens and marks every requirement done, without reading the
        // stored per-requirement flags.
        if (data.isActive)
        {
            IsActive = true;
            ActiveAllRequired();
        }
        else
        {
            // A stored flag array whose length differs from the current number of requirements is
            // ignored, and each requirement keeps its current state.
            if (data.isGateRequiredDone.Length != gateRequireds.Length)
            {
                return;
            }

            for (int i = 0; i < gateRequireds.Length; i++)
            {
                gateRequireds[i].IsDone = data.isGateRequiredDone[i];
            }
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
