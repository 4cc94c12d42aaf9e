/*
 * Trigger that instantly destroys any object on layer 12 that carries an IDestroyInstant
 * component, by calling its InstantDestroy.
 */
using UnityEngine;

public class TouchAndDestroy : MonoBehaviour
{
    private bool CheckCollision(Collider other)
    {
        if (other.gameObject.GetComponent<IDestroyInstant>() != null)
        {
            return true;
        }

        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != 12)
            return;

        if (CheckCollision(other))
        {
            other.gameObject.GetComponent<IDestroyInstant>().InstantDestroy();
        }
    }
}
