/*
 * Looks up resource capacity per warehouse level, where building level N reads storage entry N-1.
 */
using System;
using UnityEngine;

public partial class Warehouse : Building
{
	[Serializable]
	public partial class WarehouseLevels
	{
		public int GetCapacity(ResourceTypes _resource)
		{
			int _capacity = 0;
			for (int i = 0; i < resources.Length; ++i)
			{
				// The first matching entry wins; an unlisted resource gives 0.
				if (_resource == resources[i].type)
				{
					_capacity = resources[i].quantity;
					break;
				}
			}

			return _capacity;
		}
	}

	public int GetCapacity(ResourceTypes _resource, int _level)
	{
		// Out-of-range levels give 0 rather than throwing.
		if (_level >= storageLevels.Length || _level < 0)
		{
			return 0;
		}

		return storageLevels[_level].GetCapacity(_resource);
	}

	public int GetCapacity(ResourceTypes _resource)
	{
		if (GetLevel() > 0)
		{
			return GetCapacity(_resource, GetLevel() - 1);
		}

		return 0;
	}
}
