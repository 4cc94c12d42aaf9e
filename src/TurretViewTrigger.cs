/*
 * Feeds a turret its target from this trigger volume. Colliders on layer 10 that stay inside are
 * listed, and while the turret has no target, the first listed one with a clear line of sight
 * becomes currentTarget. Leaving the trigger removes a collider from the list and clears the
 * target if it was that collider.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TurretViewTrigger : MonoBehaviour
{
    [HideInInspector]
    public TurretInteraction turret;

    public List<Collider> targets = new List<Collider>();

    private Transform raycastPoint;

    private void Start()
    {
        // turret must be assigned before Start runs.
        raycastPoint = turret.raycastPoint;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != 10)
            return;

        if (!targets.Contains(other))
            targets.Add(other);

        RefreshTargets();
    }

    private void OnTriggerExit(Collider other)
    {
        if(targets.Contains(other))
        {
            if (other == turret.currentTarget)
            {
                turret.currentTarget = null;
            }

            targets.Remove(other);
        }
    }

    private void RefreshTargets()
    {
        if (turret.currentTarget != null)
        {
            return;
        }

        CheckMissingItems();

        foreach (Collider collider in targets)
        {
            if (IsEnemyVisible(collider))
            {
                turret.currentTarget = collider;
                break;
            }
        }
    }

    private void CheckMissingItems()
    {
        // Drops entries whose objects were destroyed, which Unity's null comparison reports as
        // null.
        targets = targets.Where(item => item != null).ToList();
    }

    private bool IsEnemyVisible(Collider collider)
    {
        Vector3 direction = collider.bounds.center - raycastPoint.position;
        RaycastHit hit;

        int layerMask = 15360;

        // The collider counts as visible only if the ray toward its bounds centre, limited to the
        // layers in layerMask, hits it first.
        if (Physics.Raycast(raycastPoint.position, direction, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.collider == collider)
            {
                return true;
            }
        }

        return false;
    }
}
