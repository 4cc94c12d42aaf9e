/*
 * Shows the named tutorial window when any collider enters this object's SphereCollider. At Start
 * the collider is made a trigger with the set radius, and the object is moved to the AreaTrigger
 * layer.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public float radius = 2f;
    public string windowName;

    SphereCollider sphereCollider;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("AreaTrigger");

        sphereCollider = GetComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        sphereCollider.radius = radius;
    }

    void OnTriggerEnter(Collider other)
    {
        TutorialManager.instance.ShowMessage(windowName);
    }
}
