using Rewired;
using UnityEngine;

/// <summary>
/// Shared targeting of the mouse and gamepad drivers: outlines the target, shows its window and
/// uses it on the interact input.
/// </summary>
public class CheckInteraction : MonoBehaviour
{
    [Header("Target")]
    public GameObject currentTarget;

    private Player player { get { return ReInput.players.GetPlayer(0); } }

    /// <summary>
    /// A click or the Interact button uses the target, while nothing else is open.
    /// </summary>
    protected void Interact()
    {
        if (currentTarget == null || !ActiveManager.instance.CanInteract())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) || player.GetButtonDown("Interact"))
        {
            currentTarget.GetComponent<Interactable>().Interaction();
        }
    }

    protected void EnableOutline(GameObject target)
    {
        // Not every interactable carries an outline or a window.
        Outline outline = target.GetComponent<Outline>();
        if (outline != null)
        {
            outline.enabled = true;
        }

        IShow show = target.GetComponent<IShow>();
        if (show != null)
        {
            show.ShowWindow();
        }
    }

    /// <summary>
    /// The target may already be destroyed (a taken item), so only a live one is switched off.
    /// </summary>
    public virtual void EndTargeting()
    {
        if (currentTarget != null)
        {
            Outline outline = currentTarget.GetComponent<Outline>();
            if (outline != null)
            {
                outline.enabled = false;
            }

            IShow show = currentTarget.GetComponent<IShow>();
            if (show != null)
            {
                show.HideWindow();
            }
        }

        currentTarget = null;
    }
}
