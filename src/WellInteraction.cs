/*
 * Filling well. If the selected slot holds an item tagged "EmptyBucket", that item is swapped for
 * waterBucket with a notification, sound and splash, and the inventory UI callbacks are raised;
 * any other item does nothing.
 */
using UnityEngine;

public class WellInteraction : Interactable
{
	public AudioClip waterSound;

	public ParticleSystem splashEffect;

	public Item waterBucket;

	private AudioSource audioSource;

	private PlayerInventoryNavigation inventoryBar;

	private Inventory inventory;

	private Notification notification;

	private void Start()
	{
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
		inventoryBar = PlayerInventoryNavigation.instance;
		inventory = Inventory.instance;
		notification = Notification.instance;
	}

	public override void Interaction()
	{
		base.Interaction();
		SwapBucket();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void SwapBucket()
	{
		Slot inventorySlotFromID = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
		// The double negative reads as: slot not empty and tag equals "EmptyBucket".
		if (!inventorySlotFromID.empty && !(inventorySlotFromID.inventoryItem.item.tag != "EmptyBucket"))
		{
			string notification = "+1 " + waterBucket.GetName();
			this.notification.AddNotification(notification, waterBucket.icon);
			audioSource.PlayOneShot(waterSound);
			// The swap replaces the item in place and changes no count here.
			inventorySlotFromID.inventoryItem.item = waterBucket;
			splashEffect.Play();
			// The null checks skip callbacks that have no subscribers.
			if (Inventory.instance.onInventoryChangedCallback != null)
			{
				Inventory.instance.onInventoryChangedCallback();
			}
			if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
			{
				PlayerInventoryNavigation.instance.onSlotChangedCallback();
			}
		}
	}
}
