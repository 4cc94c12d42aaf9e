/*
 * Turns one food from the selected hotbar slot into three matching seeds. The seed is the first
 * Seed asset under Resources "FarmItems" whose food has the same id. Food tagged "ready" or any
 * non-food item is rejected with a "Wrong Item" notification. Seeds that do not fit in the
 * inventory are dropped as a bubble.
 */
using System.Linq;
using UnityEngine;

public class SeedMakerInteraction : Interactable
{
	public AudioClip addAudio;

	private PlayerInventoryNavigation inventoryBar;

	private Inventory inventory;

	private Notification notification;

	private AudioSource audioSource;

	private void Start()
	{
		inventoryBar = PlayerInventoryNavigation.instance;
		inventory = Inventory.instance;
		notification = Notification.instance;
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
	}

	public override void Interaction()
	{
		base.Interaction();
		AddItem();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void AddItem()
	{
		int selectedSlotID = inventoryBar.selectedSlotID;
		if (ItemManager.CheckItemType(selectedSlotID, typeof(Food)))
		{
			Slot slot = ItemManager.GetInventorySlotFromID(selectedSlotID);
			Food food = (Food)slot.inventoryItem.item;
			if (food.tag == "ready")
			{
				WrongItemNotif();
				return;
			}
			Seed seed = FindSeed(food);
			// This return happens before the food is taken, so a food with no matching seed is not
			// consumed.
			if (seed == null)
			{
				Debug.Log("error- seed not found!");
				return;
			}
			audioSource.PlayOneShot(addAudio);
			ItemManager.TakeOneFromSlot(slot);
			if (Inventory.instance.onInventoryChangedCallback != null)
			{
				Inventory.instance.onInventoryChangedCallback();
			}
			if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
			{
				PlayerInventoryNavigation.instance.onSlotChangedCallback();
			}
			GetSeeds(seed);
		}
		else
		{
			WrongItemNotif();
		}
	}

	private void WrongItemNotif()
	{
		string notification = LanguageManager.GetNotification("Wrong Item", 36);
		this.notification.AddNotification(notification, this.notification.Cancel);
	}

	private Seed FindSeed(Food item)
	{
		// All Seed assets under the folder are loaded on every use and searched in load order.
		Seed[] array = Resources.LoadAll("FarmItems", typeof(Seed)).Cast<Seed>().ToArray();
		foreach (Seed seed in array)
		{
			if (seed.food.id == item.id)
			{
				return seed;
			}
		}
		return null;
	}

	private void GetSeeds(Seed currentSeed)
	{
		Item item = currentSeed;
		int amount = 3;
		int itemsCount = 0;
		// If not all three fit, itemsCount is used as the number that does: itemsCount 2 adds two
		// and drops one, while 0 drops all three.
		if (ItemManager.CanAddItem(inventory.slotsParent, item, amount, out itemsCount))
		{
			string text = "+" + amount + " " + item.GetName();
			notification.AddNotification(text, item.icon);
			inventory.AddItemToInventory(item, amount, 100);
		}
		else
		{
			if (itemsCount > 0)
			{
				amount -= itemsCount;
				string text2 = "+" + itemsCount + " " + item.GetName();
				notification.AddNotification(text2, item.icon);
				inventory.AddItemToInventory(item, itemsCount, 100);
			}
			if (amount > 0)
			{
				// Overflow appears at the inventory's drop position.
				Vector3 position = Inventory.instance.dropItemPosition.position;
				DropManager.instance.DropBubble(item, amount, position);
			}
		}
	}
}
