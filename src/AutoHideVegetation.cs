/*
 * Hides this vegetation's renderer and collider while any built item overlaps its trigger, and
 * shows them again on the next VegetationManager change notification once none overlap. The
 * trigger callbacks maintain the overlap list, and Refresh, subscribed in Start, prunes it and
 * decides visibility.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoHideVegetation : MonoBehaviour
{
    private MeshRenderer meshRenderer;
    private Collider vegetationCollider;
    private List<Collider> colliders = new List<Collider>();

    void Start()
    {
        vegetationCollider = GetComponent<Collider>();
        meshRenderer = GetComponent<MeshRenderer>();

        VegetationManager.instance.onVegetationnChangedCallabck += Refresh;
    }

    public void Refresh()
    {
        // Unity doesn't raise OnTriggerExit for a destroyed object, so destroyed entries (which
        // compare equal to null) are dropped here before counting.
        this.colliders = colliders.Where(item => item != null).ToList();

        if (this.colliders.Count == 0)
        {
            ActiveVegetation(true);
            return;
        }

        ActiveVegetation(false);
    }

    bool CheckCollsion(Collider collider)
    {
        if (collider.gameObject.HasComponent<BuiltItem>())
        {
            return true;
        }

        return false;
    }

    void ActiveVegetation(bool value)
    {
        if (vegetationCollider != null)
        {
            vegetationCollider.enabled = value;
        }

        if (meshRenderer != null)
        {
            meshRenderer.enabled = value;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!CheckCollsion(other)) {
            return;
        }

        if (!colliders.Contains(other))
        {
            colliders.Add(other);
        }

        // Hiding takes effect at once on entry, while exit only removes the entry from the list,
        // so the vegetation reappears only when Refresh runs.
        ActiveVegetation(false);
    }

    void OnTriggerExit(Collider other)
    {
        if (colliders.Contains(other))
        {
            colliders.Remove(other);
        }
    }
}
