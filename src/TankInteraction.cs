/*
 * Fillable tank with levels 0 to 4, shown by one active icon. Holding addItem in the selected slot
 * swaps it for takeItem and raises the level; holding takeItem swaps it back and lowers the level.
 * Save and Load keep the level keyed by sibling index.
 */
using UnityEngine;

public class TankInteraction : Interactable
{
	[SerializeField]
	private GameObject[] waterLevelIcons;

	[Space(10f)]
	[SerializeField]
	private Item addItem;

	[SerializeField]
	private Item takeItem;

	[Space(10f)]
	[SerializeField]
	private AudioClip soundClip;

	private PlayerInventoryNavigation inventoryBar;

	private Inventory inventory;

	private Notification notification;

	private AudioSource audioSource;

	private int _level;

	private int Level
	{
		get
		{
			return _level;
		}
		// Every icon is hidden and the one at the level index is shown, so waterLevelIcons needs
		// an entry for each level: five for 0 to 4.
		set
		{
			_level = value;
			for (int i = 0; i < waterLevelIcons.Length; i++)
			{
				waterLevelIcons[i].SetActive(value: false);
			}
			waterLevelIcons[_level].SetActive(value: true);
		}
	}

	private void Awake()
	{
		// Set in Awake so the empty icon shows before any Load.
		Level = 0;
	}

	private void Start()
	{
		Initialization();
	}

	private void Initialization()
	{
		inventoryBar = PlayerInventoryNavigation.instance;
		inventory = Inventory.instance;
		notification = Notification.instance;
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
	}

	public override void Interaction()
	{
		base.Interaction();
		UseTank();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void UseTank()
	{
		Slot inventorySlotFromID = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
		bool flag = !inventorySlotFromID.empty && inventorySlotFromID.inventoryItem.item.id == addItem.id;
		bool flag2 = !inventorySlotFromID.empty && inventorySlotFromID.inventoryItem.item.id == takeItem.id;
		if (flag)
		{
			AddItem(inventorySlotFromID);
		}
		if (flag2)
		{
			TakeItem(inventorySlotFromID);
		}
	}

	private void AddItem(Slot slot)
	{
		// At level 4 nothing changes, and a "0/1" notice names takeItem.
		if (Level >= 4)
		{
			AddNotification("0/1 ", takeItem);
			return;
		}
		Level++;
		// The slot's item is replaced in place; no item count is changed here.
		slot.inventoryItem.item = takeItem;
		AddNotification("-1 ", addItem);
		PlaySound();
		Inventory.instance.onInventoryChangedCallback?.Invoke();
		PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
	}

	private void TakeItem(Slot slot)
	{
		// At level 0 nothing happens and no notice is shown.
		if (Level > 0)
		{
			Level--;
			slot.inventoryItem.item = addItem;
			AddNotification("+1 ", addItem);
			PlaySound();
			Inventory.instance.onInventoryChangedCallback?.Invoke();
			PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
		}
	}

	private void AddNotification(string text, Item item)
	{
		notification.AddNotification(text + item.GetName(), item.icon);
	}

	private void PlaySound()
	{
		if ((bool)soundClip)
		{
			audioSource?.PlayOneShot(soundClip);
		}
	}

	public TankData Save()
	{
		return new TankData
		{
			indexID = base.transform.GetSiblingIndex(),
			level = Level
		};
	}

	public void Load(TankData data)
	{
		// The saved level is applied as is and must be a valid icon index.
		Level = data.level;
	}
}
