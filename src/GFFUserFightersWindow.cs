/*
 * Shows the residence's gladiators, heroes excluded, sorted by power. Rows are reused across
 * openings and added only when more are needed. Each row gets a fighter or null, whether its index
 * is within the allowed count, and the lowest building level that unlocks it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public partial class GFFUserFightersWindow : GFFGladiatorsActionWindow
{
	public delegate void InitializedHandler();
	public event InitializedHandler OnInitialize;

	public override void Open(){
		// myBuilding must be set and carry a GladiatorResidence before Open runs.
		gladiatorHouse = myBuilding.GetComponent<GladiatorResidence>();
		base.Open();

		CityFighter[] fightersInHouse = GetSortedGladiatorsWithoutHeroes(SORTING.POWER);
		int maxActiveGladiators = gladiatorHouse.GetMaxGladiatorsAllowed();
		// Example: 4 fighters and a capacity of 6 give 6 rows, the last two empty.
		int fightersToShow = Mathf.Max(fightersInHouse.Length, gladiatorHouse.GetMaxCapacity());
		defaultInfo.gameObject.SetActive(true);

		int i;
		AvailableGladiatorInfo info;
		for(i = 0; i < fightersToShow; i ++){
			CityFighter gladiator = null;
			if(i < fightersInHouse.Length){
				gladiator = fightersInHouse[i];
			}

			info = null;
			// Rows beyond fightersToShow from an earlier opening are left as they were.
			if(i < gladiatorsInfoArray.Count){
				info = gladiatorsInfoArray[i];
			}else{
				info = Instantiate(defaultInfo);
				if(gladiator != null){
					info.gameObject.name = gladiator.Data.name;
				}else{
					info.gameObject.name = "Empty Slot " + i;
				}
				info.transform.SetParent(defaultInfo.transform.parent, false);
				gladiatorsInfoArray.Add(info);
			}

			info.Open(gladiator, (i < maxActiveGladiators), GetMinLevelForCapacity(i + 1));
		}

		defaultInfo.gameObject.SetActive(false);
		if(OnInitialize != null){
			OnInitialize();
		}
	}

	public AvailableGladiatorInfo FindGladiator(CityFighter _fighter){
		AvailableGladiatorInfo info = null;

		foreach(AvailableGladiatorInfo gladiatorInfo in gladiatorsInfoArray){
			if(gladiatorInfo.fighter == _fighter){
				info = gladiatorInfo;
				break;
			}
		}

		return info;
	}

	public override void Close(bool _withAnimation = true){
		base.Close(_withAnimation);
		Resources.UnloadUnusedAssets();
	}

	private int GetMinLevelForCapacity(int _capacity){
		int level = gladiatorHouse.GetLevel();

		// Scans upward from the current level and returns the first level whose allowed count
		// reaches _capacity, or -1 when no level does.
		while(level < gladiatorHouse.maxGladiatorsAllowed.Length){
			if(gladiatorHouse.GetMaxGladiatorsAllowed(level) >= _capacity){
				return level;
			}
			level ++;
		}

		return -1;
	}

	protected override void OnDisable(){
		base.OnDisable();
		foreach(AvailableGladiatorInfo info in gladiatorsInfoArray){
			info.Close();
		}
	}
}
