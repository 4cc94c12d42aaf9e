/*
 * NPC that holds at most one pending dialogue. SetDialogue loads a dialogue by id and shows the
 * mark. An interaction then starts that dialogue under the NPC's name and hides the mark, or says
 * "Not now..." when nothing is pending. EndInteraction clears the dialogue in both cases, so each
 * dialogue set this way starts only once. SetPosition and SetAnimationState let other code place
 * the NPC at a marker and fire an animator trigger, which also moves the mark to a per-trigger
 * offset.
 */
using MyBox;
using System.Collections;
using System.Linq;
using UnityEngine;

public class NpcInteraction : Interactable
{
    [SerializeField] private MarkPosition[] markPositions;

    public GameObject mark;
    public Dialogue currentDialogue;


    private void Start()
    {
    }

    public override void Interaction()
    {
        base.Interaction();
        if (currentDialogue == null)
        {
            string text = LanguageManager.GetNotification("Not now...", 39);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        mark.SetActive(false);
        DialogueManager.instance.StartDialogue(currentDialogue, interactableItem.GetName());
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        // Clearing here means a second interaction without a new SetDialogue call gets "Not
        // now...".
        currentDialogue = null;
    }

    public void SetDialogue(int id)
    {
        currentDialogue = ReadDialogues.GetDialogue(id);
        mark.SetActive(true);
    }

    public void SetPosition(Marker target)
    {
        transform.position = target.worldPosition;
        transform.rotation = target.GetRotation;

        // The camera is notified only when a ThirdPersonCamera instance exists, so this can run
        // before the camera is set up.
        if (ThirdPersonCamera.instance != null)
        {
            ThirdPersonCamera.instance.onCameraRotateCallback?.Invoke(false);
        }
    }

    public void SetAnimationState(string triggerName)
    {
        if (string.IsNullOrEmpty(triggerName))
        {
            return;
        }

        Debug.Log(triggerName);

        // Ustaw animację
        GetComponent<Animator>().SetTrigger(triggerName);

        // Ustaw pozycję znaku w zależności od animacji
        MarkPosition matchingMark = markPositions.Where(x => x.animationTrigger == triggerName).FirstOrDefault();
        // The first MarkPosition whose trigger name matches is used. With no match, the mark keeps
        // its previous local position.
        if (matchingMark != null)
        {
            mark.transform.localPosition = matchingMark.position;
        }
    }

    /// <summary>
    /// Coroutine that turns the NPC about the vertical axis toward playerPos over time seconds. It
    /// eases the yaw with SmoothStep from its current value to the target value, one step per
    /// frame.
    /// </summary>
    IEnumerator LookAtPlayer(float time, Vector3 playerPos)
    {
        float elapsedTime = 0;
        Vector3 dir = (playerPos - transform.position).normalized;

        // Zeroing y keeps the turn to yaw only, so the NPC does not tilt toward a player standing
        // higher or lower.
        dir.y = 0;
        Quaternion targetRotation = Quaternion.LookRotation(dir);
        float endY = targetRotation.eulerAngles.y;
        float startY = transform.rotation.eulerAngles.y;


        while (elapsedTime < time)
        {
            float rotationY = Mathf.SmoothStep(startY, endY, elapsedTime / time);
            transform.eulerAngles = new Vector3(0, rotationY, 0);

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    [System.Serializable]
    private class MarkPosition
    {
        public string animationTrigger;
        public Vector3 position = Vector3.zero;
    }
}
