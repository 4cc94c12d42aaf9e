/*
 * Counts itself in the ScarecrowsAmount of the base found at its position on Start, and removes
 * that count when destroyed by setting the base to null.
 */
using UnityEngine;

public class Scarecrow : MonoBehaviour
{
	private BuildingBase _buildingBase;

	private BuildingBase BuildingBase
	{
		get
		{
			return _buildingBase;
		}
		set
		{
			if (value != null)
			{
				value.ScarecrowsAmount++;
			}
			else if (_buildingBase != null)
			{
				_buildingBase.ScarecrowsAmount--;
			}
			_buildingBase = value;
		}
	}

	private void Start()
	{
		FindBase();
	}

	private void FindBase()
	{
		BuildingBase = BaseManager.FindBase(base.transform.position);
	}

	private void OnDestroy()
	{
		BuildingBase = null;
	}
}
