/*
 * Tracks one tiered goal whose progress is a single float compared against an ordered list of
 * per-level targets, and keeps that progress in step with the manager's saved data and pending
 * rewards. Values enter through IncreaseValue or SetValue and reach SetCurrentQuantity, which
 * raises MissionUnlockedEvent and calls LockMission once the level the mission was on reaches its
 * target. LockMission records a pending reward and, for non-achievements, blocks further progress
 * until ApplyReward clears the lock. The current level is not stored but recomputed from the
 * quantity by GetCurrentDifficulty. _Initialize should run first: until then lockedDifficulty is
 * 0, which counts as locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class AchievementMission : ScriptableObject
{
    /// <summary>
    /// Key for this mission's entries in the saved achievements and pendingRewards dictionaries.
    /// </summary>
    [FormerlySerializedAs("missionUniqueId")]
	public string achievementUniqueId;
	public string titleKey;
	public string descriptionKey;
	public string customValueKey;
	/// <summary>
	/// One target per level; the length is the level count, and rewards and skipCost are read with
	/// the same level index.
	/// </summary>
	public float[] targetQuantities;
	public RewardCollection[] rewards;
	public RewardCollection[] retrocompatibilityRewards;  // determined in order to avoid achievements that suddenly give more rewards that before
	public int[] skipCost;
	public GLOBAL_DIFFICULTY category;
	/// <summary>
	/// When true every quantity change is written to saved data; when false only a change that
	/// locks a level is saved.
	/// </summary>
	public bool persistent;
	public bool enabled;
	/// <summary>
	/// When false, currentQuantity is a running total across levels and each level's share is the
	/// total minus all earlier targets; when true, every level compares the whole total.
	/// </summary>
	public bool accumulable;
    /// <summary>
    /// Levels with an index below this count read their reward from retrocompatibilityRewards
    /// instead of rewards.
    /// </summary>
    public int difficultiesCompletedWithRetrocompatibility;

    public enum GLOBAL_DIFFICULTY : int
    {
        BASIC = 0,
        NORMAL = 1,
        ADVANCED = 2
    };

    /// <summary>
    /// Snapshot of GetProgress taken by CacheValuesBeforePlaying.
    /// </summary>
    float cachedProgress = 0;

    [FormerlySerializedAs("missionDependencies")]
    [SerializeField] public List<AchievementMission> achievementDependencies;

    public bool isAchievement;

	public delegate void MissionUnlockedHandler(AchievementMission _mission);
	public event MissionUnlockedHandler MissionUnlockedEvent;
	public event MissionUnlockedHandler MissionCompletedEvent;

	float currentQuantity;
	string customTextValue;
	/// <summary>
	/// -1 means unlocked; any other value is the level whose reward is waiting, and SetValue
	/// refuses new values meanwhile.
	/// </summary>
	int lockedDifficulty;

	public string GetCustomLocalizatedTitle { get {
			string textDesc = RebornLocalization.Get(titleKey);

			// Shows the quantity within the current level, not the raw total.
			textDesc = textDesc.Replace("[VALUE]", GetCurrentQuantity().ToString());

			textDesc = textDesc.Replace("[VALUE2]", RebornLocalization.Get(customValueKey));

			return textDesc;
		}}

	public string GetCustomLocalizatedDescription { get {
			string textDesc = RebornLocalization.Get(descriptionKey);
			int difficultyForText = 0;

			// Check if pending reward - get me to next difficulty
			if( GetLastPendingReward() > -1 ) {
				difficultyForText = GetLastPendingReward();
			}
			else { // as usual
				difficultyForText = GetCurrentDifficulty();
			}

			// GetTargetQuantity clamps the level, so a pending level past the last one shows the
			// last target.
			var quantity = GetTargetQuantity( difficultyForText );
			textDesc = textDesc.Replace("[VALUE]", quantity.ToString());

			textDesc = textDesc.Replace("[VALUE2]", RebornLocalization.Get(customValueKey));

			return textDesc;
		}}

	// -------------------------------------------------------------------------
	public static AchievementMission _Constructor(string _id, string _titleKey, string _descriptionKey, GLOBAL_DIFFICULTY _category, params float[] _targetQuantities)
	{
		// The rewards and skipCost arrays are sized to match the targets so later lookups by level
		// share one index range.
		AchievementMission missionData = CreateInstance<AchievementMission>();
		missionData.achievementUniqueId = _id;
		missionData.titleKey = _titleKey;
		missionData.descriptionKey = _descriptionKey;
		missionData.targetQuantities = _targetQuantities;
		missionData.rewards = new RewardCollection[_targetQuantities.Length];
		missionData.skipCost = new int[_targetQuantities.Length];
		missionData.category = _category;
		missionData._Initialize (new AchievementsDataModel.AchievementData ());
		return missionData;
	}

	// -------------------------------------------------------------------------
	public void ResizeArrays(int _size)
	{
		// Keeps existing values up to the new size; new target and cost slots are 0 and new reward
		// slots get a fresh RewardCollection. Shrinking drops the highest levels.
		float[] oldNumber = new float[targetQuantities.Length];
		targetQuantities.CopyTo(oldNumber, 0);

		RewardCollection[] oldRewards = new RewardCollection[rewards.Length];
		rewards.CopyTo(oldRewards, 0);

		targetQuantities = new float[_size];
		rewards = new RewardCollection[_size];
		for (int i = 0; i < Mathf.Min(oldNumber.Length, _size); i++)
		{
			targetQuantities[i] = oldNumber[i];
		}
		for (int i = 0; i < _size; i++)
		{
			if(i  <= oldRewards.Length -1)
				rewards[i] = oldRewards[i];
			else
				rewards[i] = new RewardCollection();
		}
        oldNumber = null;
        oldRewards = null;

        // Costs are copied through a float buffer and cast back to int, which keeps whole values
        // unchanged.
        float[] oldCost = new float[skipCost.Length];
        skipCost.CopyTo(oldCost, 0);
        skipCost = new int[_size];
        for (int i = 0; i < Mathf.Min(oldCost.Length, _size); i++)
        {
            skipCost[i] = (int) oldCost[i];
        }
    }

	// -------------------------------------------------------------------------
	public void _Initialize(AchievementsDataModel.AchievementData achievementData)
	{
		// Restores the running total, the lock and the retrocompatibility count from the saved
		// record.
		currentQuantity = achievementData.currentValue;
		lockedDifficulty = achievementData.lockedLevel;
        difficultiesCompletedWithRetrocompatibility = achievementData.retroActiveLevels;
    }

	// -------------------------------------------------------------------------
	public bool IncreaseValue(float _value)
	{
		// Zero and negative increments are ignored and report false.
		if (_value <= 0) {
			return false;
		}
		return SetValue (currentQuantity + _value);
	}

	// -------------------------------------------------------------------------
	public bool SetValue(float _totalValue, bool _isForced = false)
	{
		// Forcing skips the completed, disabled and locked checks, so it can overwrite progress on
		// a finished or locked mission.
		if (!_isForced && (IsCompleted() || !IsEnabled() || IsLocked())) {
			return false;
		}
		SetCurrentQuantity (_totalValue);
		return true;
	}

	// -------------------------------------------------------------------------
	void SetCurrentQuantity(float _quantity)
	{
		// The level is read before the quantity changes, so a jump that crosses a target is still
		// caught: with non-accumulable targets [10,20], old total 5 gives level 0, and new total
		// 12 gives 12 >= 10, locking level 0. Read afterwards, the level would be 1 (12-10=2 < 20)
		// and the crossing would be missed.
		int index = GetCurrentDifficulty ();
		if (_quantity < 0) {
			_quantity = 0;
		}
		currentQuantity = _quantity;

        bool SavedValueForced = false;
		// Only fires while unlocked, so the recursive call made by LockMission cannot lock twice.
		if (GetCurrentQuantity (index) >= GetTargetQuantity (index) && lockedDifficulty == -1) {
			if(MissionUnlockedEvent != null) 
				MissionUnlockedEvent(this);
            SavedValueForced = true;
			LockMission(index);
		}

		// A lock forces a save so the adjusted quantity matches the lockedLevel written in
		// LockMission.
		if (persistent || SavedValueForced)
			UpdateSavedValue(currentQuantity);
	}

	// -------------------------------------------------------------------------
	public void AddDependence(AchievementMission _dependence)
	{
		// Duplicates are ignored so a dependency is counted once.
		if (!achievementDependencies.Contains (_dependence)) {
			achievementDependencies.Add (_dependence);
		}
	}

	public void SetCustomTextValue(string _textValue){
		this.customTextValue = _textValue;
	}

	// -------------------------------------------------------------------------
	public bool IsCompleted()
	{
		// GetCurrentDifficulty stops at the last level, so this holds only once the final target
		// is met, or whenever the manager's allCompleted flag is set.
		return (GetCurrentQuantity () >= targetQuantities [GetCurrentDifficulty ()]
			&& IsEnabled ()) || AchievementsManager.Instance.allCompleted;
	}

	// -------------------------------------------------------------------------
	public bool IsCompleted( int _difficulty )
	{
		// Out-of-range levels are clamped, so -1 checks level 0 and a too-high level checks the
		// last.
		_difficulty = ClampDifficulty(_difficulty);
		return (GetCurrentQuantity (_difficulty) >= targetQuantities [_difficulty]
			&& IsEnabled ()) || AchievementsManager.Instance.allCompleted;
	}

    public bool IsCompletedInLastGame()
    {
        return AchievementsManager.Instance.AchievementWasCompletedInLastGame(this);
    }

    // -------------------------------------------------------------------------
    public bool AreDependenciesCompleted( int _level )
	{
		// An empty list, or one of only null entries, counts as completed.
		bool isCompleted = true;
		foreach(AchievementMission dependence in achievementDependencies)
		{
			if (dependence == null) 
				continue;
			if (!dependence.IsCompleted (_level)) {
				isCompleted = false;
			}
		}
		return isCompleted;
	}

	// -------------------------------------------------------------------------
	public bool IsEnabled()
	{
		bool isEnabled = enabled;
		// A mission is enabled once every dependency has finished its first level; each
		// dependency's check runs through its own IsEnabled.
		isEnabled &= this.AreDependenciesCompleted (0);
		return isEnabled;
	}

	// -------------------------------------------------------------------------
	void LockMission(int _difficulty)
	{
		// Non-achievements with a reward at this level are frozen until ApplyReward; this path
		// reads an existing saved entry for the id.
		if (!this.isAchievement && GetRewardAt (_difficulty) != null) {
			AchievementsManager.Instance.SavedData.achievements [achievementUniqueId].lockedLevel = _difficulty;
			// An earlier pending level is kept, so rewards are claimed from the lowest level up.
			if ( !AchievementsManager.Instance.SavedData.pendingRewards.ContainsKey (achievementUniqueId) ) {
				AchievementsManager.Instance.SavedData.pendingRewards[achievementUniqueId] = _difficulty;
			}
			// Lowers the quantity to exactly the reached target, so extra progress never carries
			// into the next level while a reward waits. Locked first, so that this call does not
			// lock again.
			lockedDifficulty = _difficulty;
			SetCurrentQuantity ((accumulable ? 0 : GetAccumulatedQuantity (_difficulty)) + GetTargetQuantity (_difficulty));   
		} 
		else{
			// Achievements only queue the reward and stay unlocked, so progress keeps running past
			// the level.
			if (this.isAchievement && GetRewardAt (_difficulty) != null) {
				if (!AchievementsManager.Instance.SavedData.pendingRewards.ContainsKey (achievementUniqueId))
					AchievementsManager.Instance.SavedData.pendingRewards [achievementUniqueId] = _difficulty;
				lockedDifficulty = -1;
			}
			else {
				// With no reward at this level there is nothing to wait for, so the mission stays
				// unlocked.
				lockedDifficulty = -1;
			}
		}		
	}

	bool IsLocked()
	{
		return lockedDifficulty != -1;
	}

	// -------------------------------------------------------------------------
	public float GetProgress()
	{
		// Not clamped, so it can exceed 1 on the last level; GetProgress(int) clamps to 0..1.
		return GetCurrentQuantity () / targetQuantities [GetCurrentDifficulty ()];
	}

	// -------------------------------------------------------------------------
	public float GetProgress(int _difficulty)
	{
		_difficulty = ClampDifficulty (_difficulty);
		// Non-accumulable, targets [10,20,30], total 15: level 0 gives 1, level 1 gives 5/20 =
		// 0.25, level 2 gives (15-30)/30, clamped to 0.
		return Mathf.Clamp01(GetCurrentQuantity (_difficulty) / targetQuantities [_difficulty]);
	}

    // -------------------------------------------------------------------------
    public float GetProgressBeforePlaying()
    {
        return cachedProgress;
    }

    // -------------------------------------------------------------------------
    public float GetOverallProgress()
    {
        float totalPercentage = 0;
        for (int diff = 0; diff < GetMaxDifficulty(); diff++)
        {
            totalPercentage += GetProgress(diff);
        }
        // Averages the clamped per-level progress; with the values above it gives (1 + 0.25 + 0) /
        // 3, about 0.42.
        return totalPercentage / GetMaxDifficulty();
    }

    // -------------------------------------------------------------------------
    public float GetAccumulatedQuantity(int _difficulty)
    {
        float total = 0;
        _difficulty = ClampDifficulty(_difficulty);
        // Sums the targets below the clamped level: targets [10,20,30] and level 2 give 30.
        for (int dif = 0; dif < _difficulty; dif++)
        {
            total += targetQuantities[dif];
        }
        return total;
    }

    // -------------------------------------------------------------------------
    public float GetCurrentQuantity()
	{
		return GetCurrentQuantity (GetCurrentDifficulty ());
	}

	// -------------------------------------------------------------------------
	float GetCurrentQuantity(int _difficulty)
	{
        float amountSaved;
        // Non-accumulable total 35 with targets [10,20,30] at level 2 gives 35 - 30 = 5;
        // accumulable returns 35 for every level.
        if (!accumulable)
        {
            float quantityPreviously = GetAccumulatedQuantity(_difficulty);
            amountSaved = currentQuantity - quantityPreviously;
        }
        else amountSaved = currentQuantity;
		return amountSaved;
	}

    /// <summary>
    /// Unlike the overload, returns the raw total with no per-level subtraction.
    /// </summary>
    public float GetAccumulatedQuantity()
    {
        return currentQuantity;
    }

    // -------------------------------------------------------------------------
    public float GetTargetQuantity()
	{
		return targetQuantities [GetCurrentDifficulty ()];
	}

	// -------------------------------------------------------------------------
	public float GetTargetQuantity(int _difficulty)
	{
		_difficulty = ClampDifficulty (_difficulty);
		return targetQuantities [_difficulty];
	}

	// -------------------------------------------------------------------------
	public RewardCollection GetReward()
	{
		int difficulty = GetCurrentDifficulty ();
		// Returns the reward of the level just finished: at level 2 it gives rewards[1], and at
		// level 0 rewards[0].
		if (difficulty != 0 && difficulty != GetMaxDifficulty ()) {
			difficulty--;
		}
		return GetRewardAt (difficulty);
	}

	// -------------------------------------------------------------------------
	public RewardCollection GetRewardAt(int _index)
	{
		RewardCollection reward;
		// Levels already completed when the retrocompatibility count was set keep their
		// retrocompatibilityRewards entry.
		if (_index < difficultiesCompletedWithRetrocompatibility)
			reward = retrocompatibilityRewards [_index];
		else
		{
			_index = Mathf.Clamp(_index, 0, GetMaxDifficulty());
			reward = rewards [_index];
		}
		return reward;
	}

	public int GetLastPendingReward() {
        // -1 is returned when no reward is waiting for this id.
        int level = -1;         // Achievements starts at 0
		AchievementsDataModel saved = AchievementsManager.Instance.SavedData;
		if (!saved.pendingRewards.ContainsKey (achievementUniqueId)) {
			level = -1;
		}
		else {
			level = saved.pendingRewards[achievementUniqueId];
		}
        return level;
	}

	// -------------------------------------------------------------------------
	public void ApplyReward()
	{
		ApplyReward (lockedDifficulty);
	}

	// -------------------------------------------------------------------------
	public void ApplyReward(int _difficulty, Transform source = null)
	{
		GetRewardAt(_difficulty).ApplyReward("Achievement_" + titleKey, false, source);

		// Counts levels still unrewarded; a finished final level adds one. With three levels all
		// done and level 0 pending: 2-0+1 = 3 moves the pointer to 1, then 2-1+1 = 2 moves it to
		// 2, then 0+1 = 1 removes it.
		int pendingLevels = GetCurrentDifficulty() - _difficulty;
		if (IsCompleted()) {
			pendingLevels++;
		}

		AchievementsDataModel saved = AchievementsManager.Instance.SavedData;
		if (pendingLevels > 1) {
			saved.pendingRewards[achievementUniqueId] = _difficulty + 1;
		}
		else {
			saved.pendingRewards.Remove(achievementUniqueId);
		}

		// Unlocks so SetValue accepts values again.
		lockedDifficulty = -1;
	}

	public float GetSkipCost(){
		int index = GetCurrentDifficulty();

		return GetSkipCostAt(index);
	}

	public float GetSkipCostAt(int _index)
	{
		// Negative indices read the first cost.
		_index = Mathf.Clamp(_index, 0, GetMaxDifficulty());
		return skipCost[ _index];
	}

	// -------------------------------------------------------------------------
	public int GetMaxDifficulty()
	{
		return targetQuantities.Length;
	}

	// -------------------------------------------------------------------------
	public int GetCurrentDifficulty()
	{
		int currentDifficulty = 0;

		// Walks the levels and stops at the first target not yet met. Non-accumulable, targets
		// [10,20,30], total 15: level 0 has 15 >= 10, level 1 has 15-10 = 5 < 20, so it returns 1.
		// With all targets met, the loop ends and it returns the last index, never the level
		// count.
		for (int i = 0; i < GetMaxDifficulty (); ++i) {
			currentDifficulty = i;
			if (accumulable && currentQuantity < targetQuantities[i])      // +++p++++ | ++++++p28900 
				break;
			else if (!accumulable && currentQuantity - GetAccumulatedQuantity(i) < targetQuantities[i])     // ++p++ | +++++++++++++p33400
				break;
		}

		return currentDifficulty;
	}

	// -------------------------------------------------------------------------
	int ClampDifficulty( int _difficulty )
	{
		// Keeps a level inside the targets array, from 0 to count minus one.
		return Mathf.Clamp (_difficulty, 0, GetMaxDifficulty () - 1);
	}

	//------------------------------------
	public string GetDescription(string _localisedDescription)
	{
		return GetDescription(_localisedDescription, GetCurrentDifficulty());
	}

	//------------------------------------
	public string GetDescription(string _localisedDescription, int _difficulty)
	{
		_difficulty = ClampDifficulty(_difficulty);
		float targetQuantity = GetTargetQuantity(_difficulty);
		// Negative targets are shown as 0.
		if (targetQuantity <= 0)
			targetQuantity = 0;
		string stringQuantity = targetQuantity.ToString ();
		// A custom text, when set, replaces the number entirely.
		if (!string.IsNullOrEmpty (this.customTextValue))
			stringQuantity = customTextValue;
		if (_localisedDescription.Contains (AchievementsManager.Instance.quantityLocalizationTag))
			_localisedDescription = _localisedDescription.Replace (AchievementsManager.Instance.quantityLocalizationTag, stringQuantity);
		return _localisedDescription;
	}

	//------------------------------------
	public override string ToString()
	{
		return string.Format("[BravoMission] " + achievementUniqueId
			+ " Title: " + titleKey
			+ " Desc: " + descriptionKey
			+ " Difficulty: " + GetCurrentDifficulty()
			+ " Target: " + GetTargetQuantity()
			+ " " + (GetProgress() * 100) + "%"
		);
	}

	//------------------------------------
	public string GetFormattedProgress(int _level = 0)
	{
		return string.Format ("{0}%", GetProgress (_level) * 100);
	}

    //------------------------------------
    public void CacheValuesBeforePlaying()
    {
        // Call before a session so GetProgressBeforePlaying can be compared with progress
        // afterwards.
        cachedProgress = GetProgress();
    }

    // -------------------------------------------------------------------------
    public void UpdateSavedValue(float _newValue)
	{
		AchievementsDataModel saved = AchievementsManager.Instance.SavedData;
		// Nothing is written while there is no saved data; a missing entry is created first.
		if (saved != null) {
			if (saved.achievements.ContainsKey (achievementUniqueId)) {
				saved.achievements [achievementUniqueId].currentValue = _newValue;
			}
			else {
				saved.achievements.Add(achievementUniqueId, new AchievementsDataModel.AchievementData());
				saved.achievements [achievementUniqueId].currentValue = _newValue;
			}
		}
	}

    public void SetRetroActivity()
    {
        // Adds one to the current count for each level already complete, allCompleted included,
        // and mirrors the total into the saved entry; those levels then use
        // retrocompatibilityRewards.
        for (int diff = 0; diff < targetQuantities.Length; diff++)
        {
            if (IsCompleted(diff))
            {
                AchievementsDataModel saved = AchievementsManager.Instance.SavedData;
                if (!saved.achievements.ContainsKey(achievementUniqueId))
                {
                    saved.achievements.Add(achievementUniqueId, new AchievementsDataModel.AchievementData());
                }

                difficultiesCompletedWithRetrocompatibility++;
                saved.achievements[achievementUniqueId].retroActiveLevels = difficultiesCompletedWithRetrocompatibility;
            }
        }
    }
}
