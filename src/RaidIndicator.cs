/*
 * Traffic-light display for a base's raid state. At Start it finds the base around its position
 * and subscribes to its raid-status callback, then shows the green, yellow or red light for
 * Normal, Soon or Attack.
 */
using UnityEngine;

public class RaidIndicator : MonoBehaviour
{
	[SerializeField]
	private GameObject lightGreen;

	[SerializeField]
	private GameObject lightYellow;

	[SerializeField]
	private GameObject lightRed;

	private BuildingBase buildingBase;

	private bool isSubscribed;

	private LightStatus currentStatus;

	private void Start()
	{
		buildingBase = BaseManager.FindBase(base.transform.position);
		Subscribe();
	}

	private void SetLight(LightStatus status)
	{
		// currentStatus starts at the enum's default value, so a first status equal to it leaves
		// the lights as set in the scene.
		if (currentStatus != status)
		{
			UnactiveAll();
			switch (status)
			{
			case LightStatus.Normal:
				lightGreen.SetActive(value: true);
				break;
			case LightStatus.Soon:
				lightYellow.SetActive(value: true);
				break;
			case LightStatus.Attack:
				lightRed.SetActive(value: true);
				break;
			}
			currentStatus = status;
		}
	}

	private void UnactiveAll()
	{
		lightGreen.SetActive(value: false);
		lightYellow.SetActive(value: false);
		lightRed.SetActive(value: false);
	}

	private void Subscribe()
	{
		if (!(buildingBase == null))
		{
			buildingBase.onRaidStatusRefreshedCallback += SetLight;
			isSubscribed = true;
		}
	}

	private void OnDestroy()
	{
		// Unsubscribes only when Subscribe found a base.
		if (isSubscribed)
		{
			buildingBase.onRaidStatusRefreshedCallback -= SetLight;
		}
	}
}
