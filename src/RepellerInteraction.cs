/*
 * Switchable device registered with the base around it. While on, it drains energy every half
 * second and shows its particle effect, and it switches itself off once energy runs out. IsActive
 * reports true only while it is on and powered.
 */
using System.Collections;
using UnityEngine;

public class RepellerInteraction : Interactable, IEnergyUser
{
	[SerializeField]
	private GameObject particle;

	[SerializeField]
	private GameObject boltIcon;

	[SerializeField]
	private AudioClip soundClip;

	private bool _isWorking;

	private EnergyUser energy;

	private AudioSource audioSource;

	private BuildingBase buildingBase;

	private bool HasEnergy => energy.hasEnergy;

	private bool IsWorking
	{
		get
		{
			return _isWorking;
		}
		// Each assignment of true starts a new drain loop and plays the sound.
		set
		{
			_isWorking = value;
			if (_isWorking)
			{
				StartCoroutine(WorkCoroutine());
				PlaySound();
			}
			particle.SetActive(_isWorking);
		}
	}

	public bool IsActive => IsWorking && HasEnergy;

	private void Start()
	{
		buildingBase = BaseManager.FindBase(base.transform.position);
		energy = GetComponent<EnergyUser>();
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
		if ((bool)buildingBase)
		{
			buildingBase.AddRepeller(this);
		}
	}

	public override void Interaction()
	{
		base.Interaction();
		if (HasEnergy)
		{
			SwitchState();
		}
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void SwitchState()
	{
		// Stopping first keeps an earlier drain loop from running alongside the new one or turning
		// the device off later.
		StopAllCoroutines();
		IsWorking = !IsWorking;
	}

	private IEnumerator WorkCoroutine()
	{
		while (true)
		{
			// Energy is checked before each drain; losing it hides the particle and ends the loop.
			if (!HasEnergy)
			{
				IsWorking = false;
				break;
			}
			energy.TakeEnergyInstant();
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void GetEnergy(EnergyUser energyUser)
	{
		boltIcon.SetActive(!HasEnergy);
	}

	private void PlaySound()
	{
		if ((bool)soundClip)
		{
			audioSource?.PlayOneShot(soundClip);
		}
	}

	private void OnDestroy()
	{
		if ((bool)buildingBase)
		{
			buildingBase.RemoveRepeller(this);
		}
	}
}
