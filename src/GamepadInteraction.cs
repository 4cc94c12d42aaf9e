using UnityEngine;

/// <summary>
/// Gamepad targeting: the nearest interactable in a sphere around the player, measured as
/// InteractionCalculation does.
/// </summary>
public class GamepadInteraction : CheckInteraction
{
    public float radius = 2f;

    private ControllerSettings settings;
    private NotificationInteraction notification;
    private Transform player;

    public static GamepadInteraction instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        settings = ControllerSettings.instance;
        notification = GetComponent<NotificationInteraction>();
        player = PlayerController.instance.transform;
    }

    private void Update()
    {
        // Off while the mouse is used, so the mouse and gamepad targeting do not both run.
        if (settings.useGamepad)
        {
            CheckObject();
            Interact();
        }
    }

    private void CheckObject()
    {
        GameObject nearest = GetNearest();
        if (nearest != null && ActiveManager.instance.CanInteract())
        {
            StartTargeting(nearest);
        }
        else
        {
            EndTargeting();
        }
    }

    /// <summary>
    /// The sphere is centred at the player's position raised by InteractionCalculation's height,
    /// on the "Interaction" layer.
    /// </summary>
    private GameObject GetNearest()
    {
        Vector3 center = player.position + new Vector3(0, InteractionCalculation.instance.height, 0);
        LayerMask interactLayer = LayerMask.GetMask("Interaction");
        Collider[] hitColliders = Physics.OverlapSphere(center, radius, interactLayer);

        GameObject nearest = null;
        float nearestDistance = float.PositiveInfinity;
        foreach (var collider in hitColliders)
        {
            if (!collider.gameObject.HasComponent<Interactable>())
            {
                continue;
            }

            float distance = Vector3.Distance(center, collider.transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = collider.gameObject;
            }
        }

        return nearest;
    }

    private void StartTargeting(GameObject target)
    {
        if (ReferenceEquals(target, currentTarget))
        {
            return;
        }

        EndTargeting();
        currentTarget = target;
        EnableOutline(target);
        notification.SetText = target.GetComponent<Interactable>().GetName();
    }

    public override void EndTargeting()
    {
        base.EndTargeting();
        notification.SetText = null;
    }
}
