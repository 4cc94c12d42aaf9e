using UnityEngine;

/// <summary>
/// Picks up items tagged AutoPickUp, from controller collisions or trigger contacts.
/// </summary>
public class PlayerAutoPickUp : MonoBehaviour
{
    /*
    Este script se encarga de detectar los objetos que queremos 
    agarrar automáticamente y de llamar a la función que se encargar de ello.
    */
    public AudioClip pickUpSound;

    //Called by controller colision
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (!hit.gameObject.CompareTag("AutoPickUp")) return;

        // No pickup during fight mode or while another interaction is running.
        if (FightMode.instance.isActive || InteractionInfo.instance.currentInteraction != null)
        {
            return;
        }

        // Assumes every AutoPickUp object carries a TakeItem.
        TakeItem takeItem = hit.gameObject.GetComponent<TakeItem>();
        takeItem.pickUpSound = pickUpSound;
        takeItem.AutoInteraction();
    }

    //Called by Auto PickUp colider w/ Rigidbody
    void OnTriggerEnter(Collider hit)
    {
        if (!hit.gameObject.CompareTag("AutoPickUp")) return;

        if (FightMode.instance.isActive || InteractionInfo.instance.currentInteraction != null)
        {
            return;
        }

        TakeItem takeItem = hit.gameObject.GetComponent<TakeItem>();
        takeItem.pickUpSound = pickUpSound;
        takeItem.AutoInteraction();
    }
}
