/*
 * Mouse-driven targeting that runs only while the gamepad setting is off. Every frame a ray from
 * the cursor picks an interactable, outlines it and shows its name in the hover label of
 * NotificationInteraction, and anything else clears the target. currentTarget and Interact come
 * from CheckInteraction.
 */
using UnityEngine;

public class MouseInteraction : CheckInteraction
{
	private ControllerSettings settings;

	private InteractionInfo interactionInfo;

	private NotificationInteraction notification;

	private void Start()
	{
		settings = ControllerSettings.instance;
		interactionInfo = InteractionInfo.instance;
		notification = GetComponent<NotificationInteraction>();
	}

	private void Update()
	{
		if (!settings.useGamepad)
		{
			CheckObject();
			Interact();
		}
	}

	private void CheckObject()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		// 4096 is 1 << 12, so only colliders on layer 12 are hit; hovering UI, dragging, or
		// ActiveManager refusing interaction also ends targeting.
		int layerMask = 4096;
		if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask) && !interactionInfo.overUI && !interactionInfo.isDragging && ActiveManager.instance.CanInteract())
		{
			StartTargeting(hitInfo.transform.gameObject);
		}
		else
		{
			EndTargeting();
		}
	}

	public void StartTargeting(GameObject target)
	{
		// The reference check keeps a target held across frames from being outlined again, and
		// switching targets clears the old one first.
		if (target.HasComponent<Interactable>() && !ReferenceEquals(target, currentTarget) && ActiveManager.instance.CanInteract())
		{
			EndTargeting();
			currentTarget = target;
			EnableOutline(target);
			Interactable component = target.GetComponent<Interactable>();
			SetName(component);
		}
	}

	private void SetName(Interactable interactable)
	{
		string name = interactable.GetName();
		// This is an exact type comparison, so only ChestInteraction itself, not a subclass, gets
		// its tag appended in brackets.
		if (interactable.GetType() == typeof(ChestInteraction))
		{
			ChestInteraction chestInteraction = (ChestInteraction)interactable;
			if (!string.IsNullOrEmpty(chestInteraction.tagChest) && chestInteraction.canSetTag)
			{
				name = name + " (" + chestInteraction.tagChest + ")";
			}
		}
		notification.SetText = name;
	}

	public override void EndTargeting()
	{
		base.EndTargeting();
		notification.SetText = null;
	}
}
