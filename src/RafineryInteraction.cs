/*
 * Powered converter. Using it while idle consumes one requiredItem from the selected hotbar slot
 * and, 30 seconds later, makes one readyItem available to collect. IsWorking drives the Animator's
 * "Work" flag and CanTake drives the ready icon, so state changes go through those properties.
 * Save and Load store both flags keyed by sibling index.
 */
using UnityEngine;

public class RafineryInteraction : Interactable, IEnergyUser
{
	[SerializeField]
	private GameObject boltIcon;

	[SerializeField]
	private GameObject readyIcon;

	[Space(10f)]
	[SerializeField]
	private Item requiredItem;

	[SerializeField]
	private Item readyItem;

	[Space(10f)]
	[SerializeField]
	private AudioClip soundClip;

	private PlayerInventoryNavigation inventoryBar;

	private EnergyUser energy;

	private Inventory inventory;

	private Animator animator;

	private Notification notification;

	private AudioSource audioSource;

	private bool _isWorking;

	private bool _canTake;

	private bool IsWorking
	{
		get
		{
			return _isWorking;
		}
		set
		{
			_isWorking = value;
			animator?.SetBool("Work", _isWorking);
		}
	}

	private bool CanTake
	{
		get
		{
			return _canTake;
		}
		set
		{
			_canTake = value;
			readyIcon?.SetActive(_canTake);
		}
	}

	private bool HasEnergy => energy.hasEnergy;

	private void Start()
	{
		Initialization();
	}

	private void Initialization()
	{
		inventoryBar = PlayerInventoryNavigation.instance;
		inventory = Inventory.instance;
		energy = GetComponent<EnergyUser>();
		animator = GetComponent<Animator>();
		notification = Notification.instance;
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
	}

	public override void Interaction()
	{
		base.Interaction();
		// Both checks run on one call, but adding a tank leaves CanTake false until the coroutine
		// ends, so a single interaction never both adds and takes.
		if (!IsWorking && !CanTake && HasEnergy)
		{
			AddEmptyTank();
		}
		if (CanTake)
		{
			TakeOilTank();
		}
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void AddEmptyTank()
	{
		Slot inventorySlotFromID = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
		// An empty slot or any other item shows "0/1" with the required item's name.
		if (!inventorySlotFromID.empty && inventorySlotFromID.inventoryItem.item.id == requiredItem.id)
		{
			AddNotification("-1 ", inventorySlotFromID.inventoryItem.item);
			ItemManager.TakeOneFromSlot(inventorySlotFromID);
			StartCoroutine(WorkingCoroutine(30f));
		}
		else
		{
			AddNotification("0/1 ", requiredItem);
		}
		Inventory.instance.onInventoryChangedCallback?.Invoke();
		PlayerInventoryNavigation.instance.onSlotChangedCallback?.Invoke();
	}

	private void TakeOilTank()
	{
		int itemsCount = 0;
		// The output is granted only if one fits; otherwise CanTake stays true and the player can
		// collect it later.
		if (ItemManager.CanAddItem(inventory.slotsParent, readyItem, 1, out itemsCount))
		{
			AddNotification("+1 ", readyItem);
			inventory.AddItemToInventory(readyItem, 1, 100);
			CanTake = false;
			AchievementSystem.UnlockAchievement(Achievement.ACH_MAKE_FUEL);
		}
		else
		{
			notification.AddFullInventoryNotification();
		}
	}

	private System.Collections.IEnumerator WorkingCoroutine(float time)
	{
		IsWorking = true;
		PlaySound();
		// The spawned timer bar sits 2.9 units above the machine and is given the same duration.
		ObjectPooler.instance.SpawnPermanent("TimerBar", base.transform.position + new Vector3(0f, 2.9f, 0f), Quaternion.identity).GetComponent<TimerBar>().time = time;
		yield return new WaitForSeconds(time);
		IsWorking = false;
		CanTake = true;
	}

	private void AddNotification(string text, Item item)
	{
		notification.AddNotification(text + item.GetName(), item.icon);
	}

	public void GetEnergy(EnergyUser energyUser)
	{
		// The bolt appears only when the machine is unpowered and no output is waiting.
		boltIcon.SetActive(!HasEnergy && !CanTake);
	}

	private void PlaySound()
	{
		if ((bool)soundClip)
		{
			audioSource?.PlayOneShot(soundClip, 0.4f);
		}
	}

	public RafineryData Save()
	{
		return new RafineryData
		{
			indexID = base.transform.GetSiblingIndex(),
			isWorking = IsWorking,
			canTake = CanTake
		};
	}

	public void Load(RafineryData data)
	{
		// Load only switches flags on, never off.
		if (data.canTake)
		{
			CanTake = true;
		}
		if (data.isWorking)
		{
			IsWorking = true;
			// Elapsed time is not saved, so a loaded machine restarts the full 30 seconds.
			StartCoroutine(WorkingCoroutine(30f));
		}
	}
}
