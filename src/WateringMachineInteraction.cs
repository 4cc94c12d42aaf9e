/*
 * Automatic waterer that runs a two-second loop from Start. When uncharged, it refreshes the
 * batteries within 5 units and takes requiredEnergy from one of them. When charged, it waters
 * farms within wateringRadius, and the charge is spent only if some farm accepted water. hasEnergy
 * is a single-use charge, not a stored amount.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class WateringMachineInteraction : Interactable
{
	public float wateringRadius = 2f;

	public ParticleSystem waterParticle;

	public GameObject boltIcon;

	public int requiredEnergy;

	public bool hasEnergy;

	private System.Collections.Generic.List<Collider> energyStores = new System.Collections.Generic.List<Collider>();

	private void Start()
	{
		StartCoroutine(EnergyCoroutine());
	}

	public override void Interaction()
	{
		base.Interaction();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void GetFarms()
	{
		bool flag = false;
		// 4096 is 1 << 12, the same layer the battery search uses.
		LayerMask layerMask = 4096;
		Collider[] array = Physics.OverlapSphere(base.transform.position, wateringRadius, layerMask);
		foreach (Collider collider in array)
		{
			if (collider.gameObject.HasComponent<FarmInteraction>() && collider.gameObject.GetComponent<FarmInteraction>().AutoAddWater())
			{
				flag = true;
			}
		}
		// One charge covers every farm watered in this sweep; the particle is started but not
		// stopped here.
		if (flag)
		{
			hasEnergy = false;
			if (!waterParticle.isPlaying)
			{
				waterParticle.Play();
			}
		}
	}

	public void UseEnergy()
	{
		if (!hasEnergy)
		{
			return;
		}
		GetFarms();
	}

	private IEnumerator EnergyCoroutine()
	{
		while (true)
		{
			if (!hasEnergy)
			{
				CheckItemsAround();
				TakeEnergy();
			}
			// This runs right after a successful recharge, so watering can happen in the same
			// tick.
			UseEnergy();
			yield return new WaitForSeconds(2f);
		}
	}

	/// <summary>
	/// Destroyed batteries and those beyond 5 units are dropped, then new ones within 5 units are
	/// added and linked once each.
	/// </summary>
	private void CheckItemsAround()
	{
		// Unity's overloaded == makes destroyed colliders compare equal to null.
		energyStores = (from item in energyStores
			where item != null
			select item).ToList();
		LayerMask layerMask = 4096;
		Collider[] array = Physics.OverlapSphere(base.transform.position, 5f, layerMask);
		energyStores = energyStores.Where(item => array.Contains(item)).ToList();
		foreach (Collider collider in array)
		{
			if (collider.gameObject.HasComponent<Battery>() && !energyStores.Contains(collider))
			{
				energyStores.Add(collider);
				ConnectionMap.instance.AddConection(base.gameObject, collider.gameObject);
			}
		}
	}

	private void TakeEnergy()
	{
		foreach (Collider energyStore in energyStores)
		{
			Battery component = energyStore.GetComponent<Battery>();
			// Batteries are not pooled: with requiredEnergy 10 and batteries holding 6 and 7, none
			// pays and the bolt shows.
			if (component.amount >= requiredEnergy)
			{
				component.amount -= requiredEnergy;
				hasEnergy = true;
				break;
			}
		}
		if (!hasEnergy)
		{
			boltIcon.SetActive(value: true);
		}
		else
		{
			boltIcon.SetActive(value: false);
		}
	}
}
