using UnityEngine;

/// <summary>
/// Base of every world object the player can use. Interaction registers the object as the current
/// interaction; EndInteraction clears it again, but only while it is this object.
/// </summary>
public class Interactable : MonoBehaviour
{
    [Header("Interactable")]
    public InteractableItem interactableItem;

    public virtual void Interaction()
    {
        InteractionInfo.instance.currentInteraction = gameObject;
    }

    /// <summary>
    /// Safe to call more than once, and from objects that never started an interaction: another
    /// object's interaction is left as it is.
    /// </summary>
    public virtual void EndInteraction()
    {
        if (InteractionInfo.instance.currentInteraction == gameObject)
        {
            InteractionInfo.instance.currentInteraction = null;
        }
    }

    public virtual string GetName()
    {
        return interactableItem.GetName();
    }
}
