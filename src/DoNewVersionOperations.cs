/*
 * Migrates a loaded save to the current build. UpdateVersion runs only when GameFSM's build
 * version is newer than the version stored in GameFSM.gameData. It parses version strings into
 * integer lists through GetVersions and compares them with IsVersionGreater. It then runs each
 * repair block whose threshold the previous version is below, together with steps that run on
 * every update: the fighter unlock and skill sync, FixBonuses and the user level override. The
 * helpers all act directly on the shared GameFSM.gameData, GameFSM.userSaveGame and the
 * FighterManager and OrbManager singletons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Reborn.TaskManaging;

public partial class DoNewVersionOperations : MonoBehaviour
{
	/// <summary>League events before and after the league change that an update migrates the divisions between.</summary>
	public LeagueEvent oldLeagueEvent;
	/// <summary>
	/// ChangeFameAfterClansUpdate reads newLeagueEvent with no null check, so it must be assigned
	/// before an update from below v.2.1.0. oldLeagueEvent may be left null.
	/// </summary>
	public LeagueEvent newLeagueEvent;

	/// <summary>
	/// Returns false and changes nothing when the build is not newer than the saved data or when
	/// the previous version is "0". Otherwise it applies every applicable migration and returns
	/// true. Every method in this class carries NoInlining, which stops the JIT from inlining it.
	/// _newVersion is not read.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public bool UpdateVersion(string _newVersion, string _oldVersion)
	{
		GameFSM gfsm = GameFSM.Instance;

		// Both sides are parsed by GetVersions. An equal or older build therefore counts as "not
		// greater" and stops here.
		if (!IsVersionGreater(gfsm.gameVersion, GameFSM.gameData.gameVersion))
			return false;
		
		// A previous version of "0" returns false before any save data is touched.
		if (_oldVersion == "0")
			return false;
		
		// Each threshold block is tested on its own. A save older than several thresholds runs all
		// of them, in the order they appear below. This block merges the four single-element
		// resistance passives into one ResistanceToAllPassiveSkill.
		if (IsVersionSmaller(_oldVersion, "v.1.3"))
		{
			foreach (FighterData fighterData in GameFSM.gameData.fighters)
			{
				// Matching keys are gathered first because RemoveSkill cannot run while
				// passiveSkills is being enumerated.
				List<string> list = new List<string>();
				foreach (var keyValuePair in fighterData.passiveSkills)
				{
					if (keyValuePair.Key == "ResistanceToPoisonPassiveSkill" || keyValuePair.Key == "ResistanceToStunPassiveSkill" || keyValuePair.Key == "ResistanceToBleedPassiveSkill" || keyValuePair.Key == "ResistanceToBlindPassiveSkill")
					{
						list.Add(keyValuePair.Key);
					}
				}
				if (list.Count > 0)
				{
					int skillLevel = 0;
					// With one old resistance its level carries over. With two, the higher one
					// wins: levels 2 and 4 give 4.
					if (list.Count == 1)
					{
						skillLevel = fighterData.GetSkillLevel(list[0], true);
					}
					else if (list.Count == 2)
					{
						skillLevel = Mathf.Max(fighterData.GetSkillLevel(list[0], true), fighterData.GetSkillLevel(list[1], true));
					}
					string key = "ResistanceToAllPassiveSkill";
					// The merged skill is added at level 0 and then raised to the carried level
					// before the old entries are removed.
					fighterData.AddNewSkill(key, true, 0);
					fighterData.LevelUpSkill(key, true, skillLevel);
					foreach (string oldKey in list)
					{
						fighterData.RemoveSkill(oldKey, true);
					}
					list.Clear();
				}
			}
		}
		if (IsVersionSmaller(_oldVersion, "v.1.7"))
		{
			GameFSM.gameData.ResetLootTablesCounters();
			FixSkinConfigsBecauseOfBandages();
			UpdateCityLevelByCurrentBuildingXP();
			GameFSM.gameData.SetFightersName();
		}
		
		// Runs on every accepted update. It clamps negative training to 0, grants the unlocks the
		// fighter's rank and meta level entitle it to, and then trims skills beyond the unlocked
		// slots.
		foreach (FighterData fighterData in GameFSM.gameData.fighters)
		{
			int initialRank = fighterData.initialRank;

			if (fighterData.training < 0)
			{
				fighterData.training = 0;
			}

			// The bound is inclusive, so level 0 and the current meta level are both replayed. A
			// meta level of 3 walks levels 0, 1, 2 and 3.
			for (int j = 0; j <= fighterData.GetMetaLevel(false); j++)
			{
				int level = j;
				FighterManager.UnlockInfo.UnlockEntry[] unlocks = FighterManager.Instance.GetUnlocks(initialRank, level, false);
				foreach (FighterManager.UnlockInfo.UnlockEntry unlockEntry in unlocks)
				{
					int unlockLevel = fighterData.GetUnlockLevel(unlockEntry.unlockType);
					// An unlock is added only when the current unlock level is below the entry's
					// value and HasUnlock reports it as missing.
					if (unlockLevel < unlockEntry.value)
					{
						if (!fighterData.HasUnlock(unlockEntry.unlockType, unlockEntry.value))
						{
							fighterData.AddOrUpgradeUnlock(unlockEntry.unlockType, unlockEntry.value);
						}
					}
					// Each entry has a single unlockType, so at most one of these five calls
					// changes anything. The others return at once.
					FixSkill(fighterData, unlockEntry, UnlockTypes.ActiveSkill1, 0, false);
					FixSkill(fighterData, unlockEntry, UnlockTypes.ActiveSkill2, 1, false);
					FixSkill(fighterData, unlockEntry, UnlockTypes.PassiveSkill1, 0, true);
					FixSkill(fighterData, unlockEntry, UnlockTypes.PassiveSkill2, 1, true);
					FixSkill(fighterData, unlockEntry, UnlockTypes.PassiveSkill3, 2, true);
				}
			}

			int activeSkillsCount = fighterData.GetUnlockLevel(UnlockTypes.ActiveSkill1);
			int activeSkillsCount2 = fighterData.GetUnlockLevel(UnlockTypes.ActiveSkill2);
			int overAllActive = 0;
			{
				List<int> list = new List<int>();
				list.Add(activeSkillsCount);
				list.Add(activeSkillsCount2);
				// An unlock level of -1 is not counted. Levels 2 and -1 give one active slot.
				overAllActive = list.FindAll(x => x != -1).Count;
			}
			if (fighterData.activeSkills.Count > overAllActive)
			{
				int active = fighterData.activeSkills.Count;
				// After a removal, i-- re-reads the same index because the remaining skills shift
				// down. The bound stays at the original count, so the loop still ends.
				for (int i = overAllActive; i < active; i++)
				{
					string skillAtIndex = fighterData.GetSkillAtIndex(i, false);
					
					if (!string.IsNullOrEmpty(skillAtIndex))
					{
						fighterData.RemoveSkill(skillAtIndex, false);
						i--;
					}
				}
			}
			
			int passiveSkillsCount = fighterData.GetUnlockLevel(UnlockTypes.PassiveSkill1);
			int passiveSkillsCount2 = fighterData.GetUnlockLevel(UnlockTypes.PassiveSkill2);
			int passiveSkillsCount3 = fighterData.GetUnlockLevel(UnlockTypes.PassiveSkill3);

			int unlockedPassiv = 0;

			{
				List<int> list = new List<int>();
				list.Add(passiveSkillsCount); list.Add(passiveSkillsCount2); list.Add(passiveSkillsCount3);
				// Passive slots are counted and trimmed the same way as active ones, over three
				// slots instead of two.
				unlockedPassiv = list.FindAll(x => x != -1).Count;
			}

			if (fighterData.passiveSkills.Count > unlockedPassiv)
			{
				int passive = fighterData.passiveSkills.Count;

				for (int i = unlockedPassiv; i < passive; i++)
				{
					string skillAtIndex = fighterData.GetSkillAtIndex(i, true);
					
					if (!string.IsNullOrEmpty(skillAtIndex))
					{
						fighterData.RemoveSkill(skillAtIndex, true);
						i--;
					}
				}
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.1.6"))
		{
			// The task save is loaded from the "TaskManager" slot only when none is held yet.
			if (GameFSM.TaskSaveGame == null)
			{
				GameFSM.TaskSaveGame = LocalSaveGame<OnlineTaskManagerData>.Load("TaskManager", GameFSM.Instance.writeMode);
			}
			if (GameFSM.gameData.progress != null && GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID) != null)
			{
				// Clears the default campaign's random matches after both the progress and the
				// campaign entry are null-checked.
				GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID).randonMatchs.Clear();
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.1.8"))
		{
			GameFSM.gameData.ResetLootTablesCounters();
			foreach (FighterData fighterData in GameFSM.gameData.fighters)
			{
				float expProgress = fighterData.GetExpProgress(false, true);
				int accumulatedExpInSpecificLevel = fighterData.GetAccumulatedExpInSpecificLevel(fighterData.GetMetaLevel(false));
				int totalExpToNextLevel = fighterData.GetTotalExpToNextLevel();
				// Keeps the fighter at the same fraction of its level. For example, accumulated
				// 1000, next level 1500 and progress 0.4 give 1200, and CeilToInt rounds any
				// fraction up.
				float newXp = Mathf.Lerp(accumulatedExpInSpecificLevel, totalExpToNextLevel, expProgress);
				fighterData.ModifyXp(Mathf.CeilToInt(newXp));
				// Only visual prefabs whose name contains "1" get a new city prefab, chosen by
				// fighter type. A two-handed fighter's choice also depends on words in its visual
				// prefab name, and other types keep theirs.
				if (fighterData.visualPrefab.Contains("1"))
				{
					switch (fighterData.type)
					{
					case FighterTypes.TWO_HANDED:
						if (fighterData.visualPrefab.Contains("Hulk"))
						{
							fighterData.cityPrefab = "Hulk_1_TH_City";
						}
						if (fighterData.visualPrefab.Contains("Dumb"))
						{
							fighterData.cityPrefab = "Dumb_1_TH_City";
						}
						break;
					case FighterTypes.SWORD_SHIELD:
						fighterData.cityPrefab = "Normal_1_SS_City";
						break;
					case FighterTypes.SPEAR:
						fighterData.cityPrefab = "Nigger_1_SP_City";
						break;
					}
				}
			}
		}

		// Runs on every update and drops statue bonus links that point at buildings no longer in
		// the save.
		FixBonuses(GameFSM.gameData);

		// The user level is reset to the city level on every update, whatever the previous version
		// was.
		GameFSM.userSaveGame.user.OverrideLevel(CityManager.GetCityLevel());

		if (IsVersionSmaller(_oldVersion, "v.1.9.0_2"))
		{
			GameProgress.CampaignProgress progress = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID);
			if (progress != null)
			{
				progress.randonMatchs.Clear();
				// DateTime.MinValue is the earliest representable date, so any stored generation
				// time is replaced by one older than all real dates.
				progress.generateRandomMatchsDate = DateTime.MinValue;
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.0.2"))
		{
			UpdateCityLevelByCurrentBuildingXP();
		}

		if (IsVersionSmaller(_oldVersion, "v.2.1.0"))
		{
			ChangeFameAfterClansUpdate();
		}

		if (IsVersionSmaller(_oldVersion, "v.2.2.0"))
		{
			RemoveTrainingLostTasks();
		}

		if (IsVersionSmaller(_oldVersion, "v.2.2.1_0"))
		{
			for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
			{
				FighterData fighter = GameFSM.gameData.fighters[i];
				fighter.training = FighterManager.Instance.maxTraining;
				FighterManager.Instance.ResetTrainingLost(fighter);
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.2.4_0"))
		{
			// Any exception here is swallowed. The rest of this block is skipped, but later blocks
			// still run.
			try
			{
				if (GameFSM.gameData.taskSaveGame != null && GameFSM.gameData.taskSaveGame.activeTasks != null)
				{
					Dictionary<string, Reborn.TaskManaging.Task<TaskTypes>> tasks = GameFSM.gameData.taskSaveGame.activeTasks;
					foreach (var item in tasks)
					{
						if (item.Value.type == TaskTypes.PRODUCTION)
						{
							// Only PRODUCTION tasks are marked cancelled. They stay in
							// activeTasks.
							item.Value.status = Status.CANCELLED;
						}
					}
				}
				GameFSM.gameData.merchantChestOpeningTime = new Dictionary<string, DateTime>();
				if (GameFSM.gameData.progress != null)
				{
					GameProgress.CampaignProgress progress = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID);
					if (progress != null)
					{
						progress.generateRandomMatchsDate = DateTime.MinValue;
						progress.lastPicked = DateTime.MinValue;
					}
				}
			}
			catch (Exception e)
			{
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.3.0_0"))
		{
			GameFSM.gameData.taskSaveGame.ClearCompletedTasks();
		}

		if (IsVersionSmaller(_oldVersion, "v.2.4.0_3"))
		{
			GameFSM.gameData.ResetLootTablesCounters();
		}

		if (IsVersionSmaller(_oldVersion, "v.2.6.0_0"))
		{
			for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
			{
				FighterData fighter = GameFSM.gameData.fighters[i];

				if (fighter.HasToGenerateFixedSkills())
				{
					FighterManager.Instance.GenerateFighterFixedSkills(fighter);
				}
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.5.1_0"))
		{
			GameFSM.gameData.ResetLootTablesCounters();

			for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
			{
				FighterData fighterData = GameFSM.gameData.fighters[i];

				if (fighterData.visualPrefab == "TwoHanded_Female_Visual_0")
				{
					fighterData.visualPrefab = "Hulk_Visual_1";
					fighterData.cityPrefab = "Hulk_1_TH_City";
					fighterData.combatPrefab = "Hulk_0_TH_Combat";
					fighterData.savableSkinConfig = null;
				}
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.7.0_0"))
		{
			GameFSM.gameData.ResetLootTablesCounters();
			
			FixHairBearColors();
		}
		
		if (IsVersionSmaller(_oldVersion, "v.2.9.0_2"))
		{
			AchievementsRetroactivity.CheckRetroAchievements();

			for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
			{
				FighterData fighter = GameFSM.gameData.fighters[i];
				// The break must come straight after Add and Remove because the dictionary changed
				// during the foreach, and moving the enumerator again would throw. Fighters that
				// are neither one- nor two-handed lose TauntSkill with no replacement.
				foreach (var item in fighter.activeSkills)
				{
					if (item.Key == "TauntSkill")
					{
						int _value = item.Value;
						if (fighter.type == FighterTypes.ONE_HANDED)
						{
							fighter.activeSkills.Add("TauntSkillBackDefense", _value);
						}
						else if (fighter.type == FighterTypes.TWO_HANDED)
						{
							fighter.activeSkills.Add("TauntSkillDamageToAdd", _value);
						}
						fighter.activeSkills.Remove(item.Key);
						break;
					}
				}
				// Fixed skill names are rewritten in place. Types other than one- and two-handed
				// keep "TauntSkill" in this list.
				for (int j = 0; j < fighter.fixedActiveSkills.Count; j++)
				{
					if (fighter.fixedActiveSkills[j] == "TauntSkill")
					{
						if (fighter.type == FighterTypes.ONE_HANDED)
						{
							fighter.fixedActiveSkills[j] = "TauntSkillBackDefense";
						}
						else if (fighter.type == FighterTypes.TWO_HANDED)
						{
							fighter.fixedActiveSkills[j] = "TauntSkillDamageToAdd";
						}
					}
				}
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.2.9.1"))
		{
			Dictionary<string, Reborn.TaskManaging.Task<TaskTypes>> tasks = GameFSM.gameData.taskSaveGame.activeTasks;
			// The loop walks by index from the end instead of using foreach because
			// DeleteOldSculptures can remove the current entry from this same dictionary.
			for (int i = tasks.Count-1; i >= 0; i--)
			{
				var item = tasks.ElementAt(i);
				if (item.Value.type == TaskTypes.CONSTRUCTION)
				{
					DeleteOldSculptures(item);
				}
			}

			var list = GameFSM.gameData.pendingSkillsToSelect;
			
			// Only array elements are replaced, so the dictionary being enumerated is never
			// modified.
			foreach (var pendingSkill in list)
			{
				var skills = pendingSkill.Value;
				if (skills == null)
					continue;

				for (int i = 0; i < skills.Length; i++)
				{
					var key = skills[i];
					if (string.IsNullOrEmpty(key))
						continue;

					if (key == "TauntSkill")
					{
						// A pending entry whose fighter id no longer resolves keeps "TauntSkill".
						var fd = GameFSM.gameData.GetFighter(pendingSkill.Key);
						if (fd == null)
							continue;

						if (fd.type == FighterTypes.ONE_HANDED)
						{
							skills[i] = "TauntSkillBackDefense";
						}
						else if (fd.type == FighterTypes.TWO_HANDED)
						{
							skills[i] = "TauntSkillDamageToAdd";
						}
					}
				}
			}
		}

		if (IsVersionSmaller(_oldVersion, "v.3.0.0"))
		{
			GameFSM.gameData.ResetLootTablesCounters();
		}
		
		return true;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void DeleteOldSculptures(KeyValuePair<string, Reborn.TaskManaging.Task<TaskTypes>> task)
	{
		// Finds the sculptor-statue building the construction task targets. It refunds the
		// statue's orb cost, deletes the building and the task, and then prunes bonuses that
		// referred to it. A statue asset that fails to load leaves everything untouched.
		string id = task.Value.targetId;
		// The loop walks backwards because RemoveBuilding can shrink the collection being indexed.
		for (int i = GameFSM.gameData.GetAllBuildings().Count-1; i >= 0; i--)
		{
			BuildingData building = GameFSM.gameData.GetAllBuildings().ElementAt(i).Value;
			if (building.id == id && building.originalPrefab.Contains("SculptorStatue"))
			{
				var statue = Resources.Load<SculptorStatue>("Buildings/Logic/Sculptor Statues/" + building.originalPrefab);
				if (statue == null)
					continue;
				
				// The refund amount comes from the statue asset loaded from Resources, not from
				// saved data.
				OrbManager.Instance.Add(statue.statueTaskProperty.orbCost);
				GameFSM.gameData.RemoveBuilding(id);
				GameFSM.gameData.taskSaveGame.activeTasks.Remove(task.Key);
				FixBonuses(GameFSM.gameData);
			}
		}
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public bool IsVersionGreater(string _version1, string _version2)
	{
	    bool isGreater = false;

	    List<int> versions1 = GetVersions(_version1);
	    List<int> versions2 = GetVersions(_version2);

	    for (int i = 0; i < versions1.Count; i++)
	    {
	        int a = versions1[i];
	        int b = 0;
	        // Components missing from the second version count as 0, and only as many components
	        // as the first version has are compared.
	        if (i < versions2.Count)
	            b = versions2[i];

	        int sub = a - b;
	        if (sub != 0)
	        {
	            isGreater = sub > 0;
	            break;
	        }
	    }

		return isGreater;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private bool IsVersionSmaller(string _version1, string _version2)
	{
		// Returns true when _version1 is strictly older than _version2.
		return IsVersionGreater(_version2, _version1);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private List<int> GetVersions(string _strVersion)
	{
		List<int> list = new List<int>();

		// Null, empty or "0" yields [0], which every version with a non-zero component exceeds.
		if (string.IsNullOrEmpty(_strVersion) || _strVersion == "0")
		{
			list.Add(0);

			return list;
		}

		try
		{
			_strVersion = _strVersion.Replace("v.", string.Empty);

			string[] split = _strVersion.Split ('_');

			string vrs = split [0];

			string[] v = vrs.Split ('.');

			int i;

			for (i = 0; i < v.Length; i++)
			{
				int _version = 0;
				try
				{
					// A component that is not a number becomes 0 instead of aborting the parse.
					_version = int.Parse(v[i]);
				}
				catch (Exception)
				{
					_version = 0;
				}
				list.Add(_version);
			}

			int opt = 0;
			if (split.Length > 1)
			{
				try
				{
					// A non-numeric suffix after '_' is appended as 0.
					opt = int.Parse (split [1]);
				}
				catch
				{
					opt = 0;
				}
			}
			else
			{
				opt = 0;
			}

			list.Add(opt);
		}
		catch (Exception)	
		{

		}

		return list;
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FixSkill(FighterData _fighter, FighterManager.UnlockInfo.UnlockEntry _unlock, UnlockTypes _type, int _skillIndex, bool _passive)
	{
		if (_unlock.unlockType == _type)
		{
			string skillAtIndex = _fighter.GetSkillAtIndex(_skillIndex, _passive);
			if (!string.IsNullOrEmpty(skillAtIndex))
			{
				int skillLevel = _fighter.GetSkillLevel(skillAtIndex, _passive);
				if (skillLevel < _unlock.value)
				{
					// Raising goes through LevelUpSkill. For example, level 1 with an unlock value
					// of 3 is raised to 3.
					_fighter.LevelUpSkill(skillAtIndex, _passive, _unlock.value);
				}
				else
				{
					if (skillLevel > _unlock.value)
					{
						var dict = _fighter.GetSkillList(_passive);

						// Lowering writes the level straight into the skill list. For example,
						// level 5 with an unlock value of 3 becomes 3.
						dict[skillAtIndex] = _unlock.value;
					}
				}
			}
			else
			{
				// The names of the skills GetRandomSkills returns are stored as a pending
				// selection for this fighter at the unlock value.
				SkillScriptableObject[] randomSkills = FighterManager.Instance.GetRandomSkills(_passive, _fighter, 2, true, null);
				string[] array = new string[randomSkills.Length];
				for (int i = 0; i < randomSkills.Length; i++)
				{
					array[i] = randomSkills[i].name;
				}
				GameFSM.gameData.AddPendingSkill(_fighter.id, array, _unlock.value);
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FixBonuses(GameData _gamedData)
	{
		for (int i = 0; i < _gamedData.sculptorStatuesBonuses.Count; i++)
		{
			BonusData bonusData = _gamedData.sculptorStatuesBonuses[i];
			string key = bonusData.buildingId;
			if (_gamedData.GetBuilding(key) == null)
			{
				// i-- re-checks the index that the next element shifted into after RemoveAt.
				_gamedData.sculptorStatuesBonuses.RemoveAt(i);
				i--;
			}
		}
		// Only the lists inside the dictionary are edited, never its keys, so the enumeration
		// stays valid.
		using (Dictionary<BonusTypes, List<string>>.Enumerator enumerator = _gamedData.globalStatueBonuses.bonuses.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<BonusTypes, List<string>> globalBonus = enumerator.Current;
				for (int j = 0; j < globalBonus.Value.Count; j++)
				{
					string globalBuildingKey = globalBonus.Value[j];
					if (_gamedData.GetBuilding(globalBuildingKey) == null)
					{
						globalBonus.Value.RemoveAt(j);
						j--;
					}
				}
			}
		}
		foreach (var item in _gamedData.GetAllBuildings())
		{
			BuildingData value = item.Value;
			foreach (var bonus in value.statuesBonuses.bonuses)
			{
				for (int j = 0; j < bonus.Value.Count; j++)
				{
					string buildingKey = bonus.Value[j];
					if (_gamedData.GetBuilding(buildingKey) == null)
					{
						bonus.Value.RemoveAt(j);
						j--;
					}
				}
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FixSkinConfigsBecauseOfBandages()
	{
		foreach (FighterData fighterData in GameFSM.gameData.fighters)
		{
			if (fighterData.savableSkinConfig != null)
			{
				fighterData.savableSkinConfig.colorBandage = fighterData.savableSkinConfig.colorMask5;
			}
			
		}
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void UpdateCityLevelByCurrentBuildingXP()
	{
		int totalXp = 0;

		int itemXp = 0;

		foreach (KeyValuePair<string, BuildingData> element in GameFSM.gameData.buildings)
		{
			string path = string.Concat("Buildings/Logic/", element.Value.originalPrefab);

			itemXp = 0;
			Building building = Resources.Load<Building>(path);
			if (building != null)
			{
				if (building.enabled)
				{
					for (int i = 0; i < element.Value.level; i++)
					{
						// Levels beyond the asset's level table are skipped instead of indexed.
						if (i < building.buildTaskProperty.levels.Length)
						{
							itemXp += building.buildTaskProperty.levels[i].xpGain;
						}
					}
					totalXp += itemXp;
				}
			}
		}

		GameFSM.userSaveGame.GetUserInfo().OverrideXpOLD(totalXp);
		GameFSM.userSaveGame.GetUserInfo().OverrideXp(totalXp);

		// The city level is read after both XP values are written, and then stored in both the old
		// and the current level fields.
		int cityLevel = CityManager.GetCityLevel();
		GameFSM.userSaveGame.GetUserInfo().OverrideLevelOLD(cityLevel);
		GameFSM.userSaveGame.GetUserInfo().OverrideLevel(cityLevel);
	}
	
	/// <summary>
	/// Keeps a player at the same relative position after the league divisions change. In the last
	/// division, fame above fameClampLeagueEvent is clamped down. Elsewhere, the progress through
	/// the old division is mapped onto the new division's fall-to-ascend range.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void ChangeFameAfterClansUpdate()
	{
		// Get the current user
		UserInfo user = GameFSM.userSaveGame.GetUserInfo();
		
		// Try to find which in which division the fame is inside
		int division = user.GetDivision(true);
		
		// He is in the last division: adjust per max fame at the last division
		if (division == newLeagueEvent.GetMaxDivisions(false))
		{
			int clampFame = GameFSM.Instance.GameVars.fameClampLeagueEvent;
			if (user.GetFame() > clampFame)
			{
				user.OverrideFameOLD(clampFame);
				user.OverrideFame(clampFame);
			}
		}
		else
		{
			// Try to get the current fame
			float progress = 0f;
			// Without an old league event the progress stays 0, so fame lands on the new
			// division's fameToFallDivision.
			if (oldLeagueEvent != null)
			{
				LeagueEvent.DivisionInfo oldDivision = oldLeagueEvent.GetDivisionInfoAtIndex(division);
				progress = oldDivision.GetDivisionProgress(user.GetFame());
			}
			progress = Mathf.Clamp01(progress);
			
			// Try to modify the fame according fame difference between the two versions
			LeagueEvent.DivisionInfo newDivision = newLeagueEvent.GetDivisionInfoAtIndex(division);
			// With progress 0.25, fall 100 and ascend 500, fame becomes 200, and the cast
			// truncates toward zero. Negative results are then raised to 0.
			int fame = (int)Mathf.Lerp(newDivision.fameToFallDivision, newDivision.fameToAscendDivision, progress);
			fame = Mathf.Max(0, fame);
			
			// Store the new fame
			user.OverrideFameOLD(fame);
			user.OverrideFame(fame);
		}
	}
	
	/// <summary>
	/// Removes TRAINING_LOSS tasks from both the active and the completed task dictionaries, and
	/// resets the training lost by each affected fighter.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void RemoveTrainingLostTasks()
	{
		Dictionary<string, Reborn.TaskManaging.Task<TaskTypes>> _tasks = GameFSM.gameData.taskSaveGame.activeTasks;
		RemoveTrainingLostTasks(_tasks);

		_tasks = GameFSM.gameData.taskSaveGame.completedTasks;
		RemoveTrainingLostTasks(_tasks);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void RemoveTrainingLostTasks(Dictionary<string, Reborn.TaskManaging.Task<TaskTypes>> _tasks)
	{
		var tasks = _tasks;
		// Ids are collected during enumeration and removed afterwards, because removing inside the
		// foreach would invalidate the enumerator.
		List<string> keys = new List<string>();
		
		foreach(KeyValuePair<string, Reborn.TaskManaging.Task<TaskTypes>> task in tasks)
		{
			Reborn.TaskManaging.Task<TaskTypes> _task = task.Value;
			if (_task.type == TaskTypes.TRAINING_LOSS)
			{
				keys.Add(_task.GetId());

				string fighterID = _task.targetId;
				FighterData fighterData = GameFSM.gameData.GetFighter(fighterID);
				// A task whose target fighter no longer exists is still removed. Only the reset is
				// skipped.
				if (fighterData != null)
				{
					FighterManager.Instance.ResetTrainingLost(fighterData);
				}
			}
		}

		for(int i = 0; i < keys.Count; i++)
		{
			_tasks.Remove(keys[i]);
		}
	}
	
	/// <summary>
	/// For fighters whose hair name matches one of several families, the second hair or beard
	/// colour is copied from the first for listed style variants. Fighters with no skin config or
	/// no hair name are skipped.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FixHairBearColors()
	{
		for (var i = 0; i < GameFSM.gameData.fighters.Count; i++) 
		{
			var fighter = GameFSM.gameData.fighters [i];
			var skin = fighter.savableSkinConfig;
			
			if(skin == null)
				continue;

			if(string.IsNullOrEmpty(skin.hairName))
				continue;
			
			// "Dumb" and "Girl" exclude each other. The later family checks are independent, so
			// one name can match several of them.
			if (skin.hairName.Contains("Dumb")) 
			{
				FixColorsOfHairOrBeard(skin, new string[] {"3", "4", "5", "6"}, true);
				FixColorsOfHairOrBeard(skin, new string[] {"3", "4", "5"}, false);
			} 
			else if (skin.hairName.Contains("Girl")) 
			{
				FixColorsOfHairOrBeard(skin, new string[] {"1", "6", "7", "8", "11"}, true);
			}
			if (skin.hairName.Contains("Hulk"))
			{
				FixColorsOfHairOrBeard(skin, new string[] {"1", "3", "4", "5", "6"}, true);
				FixColorsOfHairOrBeard(skin, new string[] {"1", "3", "4", "5", "6"}, false);
			}
			if (skin.hairName.Contains("Nigger"))
			{
				FixColorsOfHairOrBeard(skin, new string[] {"4", "6"}, true);
				FixColorsOfHairOrBeard(skin, new string[] {"1", "2", "3", "5"}, false);
			}
			if (skin.hairName.Contains("OneHandFemaleMisc"))
			{
				FixColorsOfHairOrBeard(skin, new string[] {"1", "2", "4", "5"}, true);
			}
			if (skin.hairName.Contains("Normal"))
			{
				FixColorsOfHairOrBeard(skin, new string[] {"3", "6", "7"}, true);
			}
		}
	}
	
	/// <summary>
	/// Copies colour 1 over colour 2 for the hair or the beard when that part's name contains any
	/// of the given strings.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void FixColorsOfHairOrBeard(SkinManager.SavableSkinConfig skinConfig, string[] changeThis, bool isHair)
	{
		string hairName = string.Empty;
		var needChange = false;
		
		if (isHair)
		{
			hairName = skinConfig.hairName;
		}
		else
		{
			hairName = skinConfig.beardName;
		}
		
		foreach (var c in changeThis) 
		{
			// Matching is by substring, so "1" also matches a name containing "11" or "12".
			if (hairName.Contains (c)) 
			{
				needChange = true;
				break;
			}
		}
		
		if (needChange) 
		{
			if (isHair) 
			{
				skinConfig.hairColor2 = skinConfig.hairColor1;
			} 
			else 
			{
				skinConfig.beardColor2 = skinConfig.beardColor1;
			}
		}
	}
}
