/*
 * Base window that lists gladiator slots for a building, sorts and filters the city's fighters,
 * and shows the building's time bonus. The parameterized Open stores the building, the fighter to
 * highlight and the caller tag before the plain Open runs. The plain Open then checks that every
 * listed slot's fighter still exists in the game data and rebuilds the window when one is gone.
 * Closing calls Remove on each action slot and destroys it, and slots call TaskStatusChanged back
 * when their own gladiator's task starts or ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class GFFGladiatorsActionWindow : GFFWindow
{
	public enum SORTING { POWER, HEALTH, XP, NAME }


	public virtual void Open(Building _building, CityFighter _highlightFighter = null, string _fromWhere = "")
	{
		myBuilding = _building;
		highlightFighter = _highlightFighter;
		fromWhere = _fromWhere;
		Open();

		EventTracker.Instance.UIInteraction("View", this.name, "Window");
	}

	public override void Open()
	{
		base.Open();

		SetBonusText();
		// A normalized position of one resets the scroll view to its top.
		scroll.normalizedPosition = Vector2.one;

		for (int _i = 0; _i < gladiatorListInfo.Count; ++_i)
		{
			GFFGladiatorActionInfo _info = gladiatorListInfo[_i] as GFFGladiatorActionInfo;

			if (_info == null)
				continue;

			string _fighterId = _info.gladiator.Data.id; 
			bool _gladiatorMissing = GameFSM.gameData.GetFighter(_fighterId) == null;
			if (_gladiatorMissing)
			{
					// A missing fighter makes the whole list stale. Closing destroys every slot,
					// and reopening with the stored arguments starts the window again from
					// scratch.
					Close(true);
					Open(myBuilding, highlightFighter, fromWhere);
					return;
			 }
		}
	}

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        DeleteGladiatorList();
    }

    protected void DeleteGladiatorList()
	{
		if (gladiatorListInfo != null)
		{
			while (gladiatorListInfo.Count > 0)
			{
				foreach (GFFSlotUI _slot in gladiatorListInfo)
				{
					if (_slot == null)
						continue;

					// Remove is called before Destroy so each action slot unsubscribes from the
					// task manager first. The check accepts the base type and all of its
					// subclasses.
					if (_slot.GetType() == typeof(GFFGladiatorActionInfo) || _slot.GetType().IsSubclassOf(typeof(GFFGladiatorActionInfo)))
						((GFFGladiatorActionInfo)_slot).Remove();

					Destroy(_slot.gameObject);
				}

				gladiatorListInfo.Clear();
			}
		}
	}

	protected override void OpenFromStack()
	{
		//! Update statuses for all the fighters before showing the window.
		foreach (GFFSlotUI ui in gladiatorListInfo)
		{
			GFFGladiatorActionInfo actionInfo = ui as GFFGladiatorActionInfo;
			if (actionInfo != null)
			{
				actionInfo.UpdateStatus();
			}
		}

		base.OpenFromStack();
	}

	protected CityFighter[] GetFilteredGladiators(Predicate<CityFighter> _comparator)
	{
		return CityManager.Instance.GetAllFighters().FindAll(_comparator).ToArray();
	}

	protected CityFighter[] SortGladiatorCollection(IEnumerable<CityFighter> _collection, SORTING _sorting, bool _reversed = false)
	{
		CityFighter[] _sorted;

		switch (_sorting)
		{
			case SORTING.NAME: _sorted = _collection.OrderBy(x => x.Data.name).ToArray(); break;

			case SORTING.HEALTH: _sorted = _collection.OrderBy(x => x.GetHealthProgress()).ToArray(); break;

			case SORTING.POWER: _sorted = _collection.OrderBy(_fighter =>
			{
				if (_fighter != null)
				{
					FighterStatsMonobehaviourWrapper _stats = _fighter.GetComponent<FighterStatsMonobehaviourWrapper>();
					if (_stats != null)
						return -_stats.fighterStats.GetPower();
					return _fighter.Data.GetMetaLevel();
				}
				return 0f;
			}).ToArray(); break;

			case SORTING.XP: _sorted = _collection.OrderBy(x => x.Data.GetExpProgress()).ToArray(); break;

			// An unknown sorting value returns the items in their original order, and _reversed is
			// ignored.
			default: return _collection.ToArray();
		}

		// Reversing happens after the ascending sort, so for POWER it puts the weakest fighters
		// first.
		if (_reversed)
			_sorted = _sorted.Reverse().ToArray();

		return _sorted;
	}

	/// <summary>
	/// The order goes directly through OrderBy or OrderByDescending by the given key, instead of
	/// sorting and then reversing.
	/// </summary>
	protected CityFighter[] CustomSortGladiatorCollection<T>(IEnumerable<CityFighter> _collection, Func<CityFighter, T> _sorting, bool _reversed = false)
	{
		CityFighter[] _gladiators;
		if (_reversed)
			_gladiators = _collection.OrderByDescending(_sorting).ToArray();
		else
			_gladiators = _collection.OrderBy(_sorting).ToArray();

		return _gladiators;

	}

	protected CityFighter[] GetSortedGladiatorsWithoutHeroes(SORTING _sorting, bool _reversed = false)
	{
		// These getters return null rather than an empty array when no CityManager exists.
		if (CityManager.Instance == null)
			return null;

		return SortGladiatorCollection(CityManager.Instance.GetAllGladiators(), _sorting, _reversed);
	}

	protected CityFighter[] GetSortedGladiators(SORTING _sorting, bool _reversed = false)
	{
		if (CityManager.Instance == null)
			return null;

		return SortGladiatorCollection(CityManager.Instance.GetAllFighters(), _sorting, _reversed);
	}

	public virtual void TaskStatusChanged()
	{
	}

	public void SetBonusText()
	{
		if (bonusText != null)
		{
			// myBuilding must be an ActionBuilding here, or the cast throws.
			ActionBuilding _actionBuilding = (ActionBuilding)myBuilding;

			float _bonus = _actionBuilding.GetTotalBonus(BonusTypes.HEALING_TRAINING_TIME);

			// The bonus acts as a time multiplier. A bonus of 0.8 gives 20, so "20" is passed to
			// the localized string. A bonus of 1 or more gives zero or less and hides the text.
			float _percentage = (1.0f - _bonus) * 100.0f;

			if (_percentage > 0)
			{
				bonusText.gameObject.SetActive(true);
				bonusText.color= CityHud.Instance.bonusTextColor;

				int _roundedPercentage = Mathf.RoundToInt(_percentage);
				bonusText.text = RebornLocalization.Get("_BONUS", new string[] { _roundedPercentage.ToString() });
				bonusText.ArabicFix();
			}
			else
			{
				bonusText.gameObject.SetActive(false);
			}
		}
	}

}
