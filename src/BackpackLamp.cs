/*
 * Shows or hides a lamp object and switches its rigidbody between physics and kinematic as a
 * backpack item action. On disable, the rigidbody is made kinematic, and at the end of the frame
 * targetObject is moved to the inventory or the chest anchor, depending on which window is open.
 */
using System.Collections;
using UnityEngine;

public class BackpackLamp : MonoBehaviour, IBackpackAction
{
    [Header("Inventory Position")]
    public Transform refreshPositionInventory;

    [Header("Chest Position")]
    public Transform refreshPositionChest;
    
    [Space(10)]
    public GameObject targetObject;

    public Rigidbody lampRigidbody;
    public GameObject lamp;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void disableItem()
    {        
        StartCoroutine(SetPositionCoroutine());
        lamp.SetActive(false);
    }

    public void enableItem()
    {
        lampRigidbody.isKinematic = false;
        lamp.SetActive(true);
    }

    private IEnumerator SetPositionCoroutine() {
        lampRigidbody.isKinematic = true;

        // The move waits until the end of the current frame. If neither window is open,
        // SetPosition leaves the object where it is; if both are open, the inventory anchor wins.
        yield return new WaitForEndOfFrame();

        SetPosition();
    }

    private void SetPosition()
    {
        var inventoryOpen = PlayerMenu.instance.mainWindow.activeSelf;
        var containerOpen = ChestInventory.instance.containerUI.activeSelf;
        
        if (inventoryOpen)
        {
            targetObject.transform.position = refreshPositionInventory.position;
            targetObject.transform.rotation = refreshPositionInventory.rotation;
        }
        else if (containerOpen)
        {
            targetObject.transform.position = refreshPositionChest.position;
            targetObject.transform.rotation = refreshPositionChest.rotation;
        }
    }
}
