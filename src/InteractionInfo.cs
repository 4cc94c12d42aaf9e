/*
 * Tracks the player's interaction state for other scripts through a static instance. Every frame
 * it records whether the pointer is over UI and lets the EndInteract button close the current
 * interaction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractionInfo : MonoBehaviour
{
    [Header("Interaction Settings")]
    public bool isDragging;
    public bool overUI;
    public bool overSlotUI;
    public bool canInteract;
    public bool canEndInteraction = true;
    public GameObject interactionCamera;
    [Space(10)]
    public GameObject currentInteraction;

    private CursorInteraction cursor;
    private NotificationInteraction notification;
    private ControllerSettings settings;
    public static InteractionInfo instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        cursor = GetComponent<CursorInteraction>();
        notification = GetComponent<NotificationInteraction>();
        settings = ControllerSettings.instance;
    }
    void Update()
    {
        overUI = EventSystem.current.IsPointerOverGameObject();
        EndInteract();
    }
    private void EndInteract()
    {
        if (currentInteraction == null) { return; }
        // Ending needs both the button press and canEndInteraction; the interactable's
        // EndInteraction runs before the reference is cleared.
        if (Input.GetButtonDown("EndInteract") && canEndInteraction)
        {
            currentInteraction.GetComponent<Interactable>().EndInteraction();
            currentInteraction = null;
        }
    }
}
