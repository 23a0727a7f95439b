/*
 * Holds saved campaign progress: mission results by campaign, path and mission id, counts of
 * challenges won and of challenges still to generate by difficulty, and the id of one won
 * challenge waiting to be removed. Mission lookups go from the campaign dictionary to the path
 * dictionary to the mission dictionary, and return null at the first level that is missing.
 * CreateOrGetCampaignResult adds only a mission entry, never a campaign or a path, so
 * UnlockPathIfNeeded must run on a path before results can be stored for it. IsDifficultyUnlocked
 * works out a mission's state by comparing the difficulty's integer value with the stored stars.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameProgress
{
	//
	// !!!! CAUTION !!!!
	// ------ THIS CLASS IS SERIALIZED AND STORED SO-O-O-O BE VERY DAMN CAREFUL WHEN TAMPERING WITH NODE-NAMES (VARIABLES NAME) -!!!
	//

	public Dictionary<string, CampaignProgress> campaignProgress;

	/// <summary>
	/// Only NORMAL and HARD have win counters; for any other difficulty, increase and reset do
	/// nothing and the getter returns 0.
	/// </summary>
	public int normalChallengesWonCounter;
	public int hardChallengesWonCounter;

	/// <summary>
	/// Only HARD and EPIC have stored counts; increases have no upper bound, and decreases stop at
	/// zero.
	/// </summary>
	public int hardChallengesToGenerate;
	public int epicChallengesToGenerate;

	/// <summary>
	/// A null or empty value means no challenge is waiting to be removed.
	/// </summary>
	public string volatileLastChallengeWonId;

	/// <summary>
	/// Returns null when the campaign or the path is unknown, without creating either. A mission id
	/// not seen before gets a new result with zero stars, so every later call returns that same
	/// instance.
	/// </summary>
	public CampaignResultData CreateOrGetCampaignResult(string _campaignId, string _pathId, string _missionId)
	{
		CampaignProgress targetCampaign = GetCampaignProgress(_campaignId);
		if(targetCampaign == null) return null;

		CampaignProgress.PathProgress targetPath = targetCampaign.GetPathProgress(_pathId);
		if(targetPath == null) return null;

		if(!targetPath.missionsData.ContainsKey(_missionId))
		{
			CampaignResultData newData = new CampaignResultData();
			targetPath.missionsData.Add(_missionId, newData);
		}

		return targetPath.missionsData[_missionId];
	}

	/// <summary>
	/// Does nothing when the campaign or the path is unknown, so the stars are dropped without any
	/// signal.
	/// </summary>
	public void SetCampaignResultStars(string _campaignId, string _pathId, string _missionId, int _stars)
	{
		CampaignResultData data = CreateOrGetCampaignResult(_campaignId, _pathId, _missionId);
		if(data != null)
		{
			data.stars = _stars;
		}
	}

	/// <summary>
	/// Works like CreateOrGetCampaignResult but never adds an entry, so a mission that was never
	/// recorded gives null.
	/// </summary>
	public CampaignResultData GetCampaignResult(string _campaignId, string _pathId, string _missionId)
	{
		CampaignProgress targetCampaign = GetCampaignProgress(_campaignId);
		if(targetCampaign == null) return null;

		CampaignProgress.PathProgress targetPath = targetCampaign.GetPathProgress(_pathId);
		if(targetPath == null) return null;

		CampaignResultData result = null;
		if(targetPath.missionsData.ContainsKey(_missionId))
		{
			result = targetPath.missionsData[_missionId];
		}

		return result;
	}

	/// <summary>
	/// The mission key is _match.GetName(). With no stored result, difficulty 0 is AVAILABLE and
	/// any higher difficulty is DISABLED. With stars 2, difficulty 2 is AVAILABLE, 0 and 1 are
	/// ALREADY_PLAYED, and 3 or more stay DISABLED.
	/// </summary>
	public CampaignMissionState IsDifficultyUnlocked(CampaignMatch _match, MatchDifficulties _difficulty)
	{
		CampaignResultData data = GetCampaignResult(_match.campaignId, _match.pathId, _match.GetName());

		CampaignMissionState result = CampaignMissionState.DISABLED;

		int difficultyId = (int)_difficulty;

		if(data == null && difficultyId == 0)
		{
			result = CampaignMissionState.AVAILABLE;
		}

		if(data == null)
		{
			if(difficultyId > 0) result = CampaignMissionState.DISABLED;
		}
		else if(difficultyId == data.stars)
		{
			result = CampaignMissionState.AVAILABLE;
		}
		else if(data != null && difficultyId < data.stars)
		{
			result = CampaignMissionState.ALREADY_PLAYED;
		}

		return result;
	}

	public CampaignProgress GetCampaignProgress(string _mapId)
	{
		// campaignProgress has no initializer in this class, so it must be assigned before this is
		// called.
		if(!campaignProgress.ContainsKey(_mapId)) return null;
		return campaignProgress[_mapId];
	}

	public void IncreaseChallengesWon(MatchDifficulties _difficulty)
	{
		switch(_difficulty)
		{
			case MatchDifficulties.NORMAL:
				normalChallengesWonCounter++;
				break;
			
			case MatchDifficulties.HARD:
				hardChallengesWonCounter++;
				break;
		}
	}

	public int GetChallengesWon(MatchDifficulties _difficulty)
	{
		int result = 0;

		switch(_difficulty)
		{
			case MatchDifficulties.NORMAL:
				result = normalChallengesWonCounter;
				break;
			
			case MatchDifficulties.HARD:
				result = hardChallengesWonCounter;
				break;

			default:
				result = 0;
				break;
		}

		return result;
	}

	public void ResetChallengesWon(MatchDifficulties _difficulty)
	{
		switch(_difficulty)
		{
			case MatchDifficulties.NORMAL:
				normalChallengesWonCounter = 0;
				break;
			
			case MatchDifficulties.HARD:
				hardChallengesWonCounter = 0;
				break;
		}

	}

	/// <summary>
	/// NORMAL always gives 0, because only HARD and EPIC keep a count to generate.
	/// </summary>
	public int GetChallengesToGenerate(MatchDifficulties _difficulty)
	{
		int result = 0;

		switch(_difficulty)
		{
			case MatchDifficulties.NORMAL:
			{
				result = 0;
			}
			break;
			
			case MatchDifficulties.HARD:
			{
				result = hardChallengesToGenerate;
			}
			break;
			
			case MatchDifficulties.EPIC:
			{
				result = epicChallengesToGenerate;
			}
			break;

			default:
			{
				result = 0;
			}
			break;
		}

		return result;
	}

	public void IncreseChallengesToGenerate(MatchDifficulties _difficulty)
	{
		switch(_difficulty)
		{
			case MatchDifficulties.HARD:
			{
				hardChallengesToGenerate++;
			}
			break;
			
			case MatchDifficulties.EPIC:
			{
				epicChallengesToGenerate++;
			}
			break;
		}
	}

	/// <summary>
	/// The clamp keeps the count from going negative: decreasing a count of 0 leaves it at 0.
	/// </summary>
	public void DecreaseChallengesToGenerate(MatchDifficulties _difficulty)
	{
		switch(_difficulty)
		{
			case MatchDifficulties.HARD:
			{
				hardChallengesToGenerate--;
				if(hardChallengesToGenerate < 0) 
					hardChallengesToGenerate = 0;
			}
			break;
			
			case MatchDifficulties.EPIC:
			{
				epicChallengesToGenerate--;
				if(epicChallengesToGenerate < 0) 
					epicChallengesToGenerate = 0;
			}
			break;
		}
	}

	public bool ThereIsAChallengePendingOfBeingRemoved()
	{
		// Becomes false again only when SetPendingChallengeIdToRemoveItLater is given null or an
		// empty string.
		return !string.IsNullOrEmpty(volatileLastChallengeWonId);
	}

	public void SetPendingChallengeIdToRemoveItLater(string _challengeId)
	{
		volatileLastChallengeWonId = _challengeId;
	}

	public string GetIdOfPendingChallenge()
	{
		string result = volatileLastChallengeWonId;
		return result;
	}

	/// <summary>
	/// Progress for one campaign: its unlocked paths, chest data and saved random matches.
	/// UnlockPathIfNeeded, ClaimChest, SaveNewRandomMatch and RemoveRandomMatch set bModified, and
	/// nothing in this class clears it, so IsModified stays true once any of them has run.
	/// </summary>
	public class CampaignProgress
	{
		public Dictionary<string, PathProgress> pathProgress = new Dictionary<string, PathProgress>();
		public int chestsToPick;
		public List<string> chestsPositions = new List<string>();
		public DateTime lastPicked;
		public List<RandomMatchSnapshot> randonMatchs = new List<RandomMatchSnapshot>();
		public DateTime generateRandomMatchsDate;

		protected bool bModified;

		public PathProgress GetPathProgress(string _pathId)
		{
			if(!pathProgress.ContainsKey(_pathId)) return null;
			return pathProgress[_pathId];
		}

		/// <summary>
		/// Returns true only when the path is newly added; a path that already exists keeps its
		/// results and chests.
		/// </summary>
		public bool UnlockPathIfNeeded(string _pathId)
		{
			bool result = false;

			if(!pathProgress.ContainsKey(_pathId))
			{
				pathProgress.Add(_pathId, new PathProgress());
				result = true;
				bModified = true;
			}

			return result;
		}

		/// <summary>
		/// An unknown path is ignored. On a known path the chest id is appended without a duplicate
		/// check, so claiming it twice adds it twice.
		/// </summary>
		public void ClaimChest(string _pathId, string _chestId)
		{
			PathProgress targetPath = GetPathProgress(_pathId);
			if(targetPath != null)
			{
				targetPath.ClaimChest(_chestId);
				bModified = true;
			}
		}

		public int GetRandomMatchsCount(MatchDifficulties _difficulty)
		{
			int result = 0;

			foreach(RandomMatchSnapshot snapshot in randonMatchs)
			{
				if(snapshot.difficulty == _difficulty)
				{
					result++;
				}
			}

			return result;
		}

		public void SaveNewRandomMatch(RandomMatchSnapshot _randomMatchSnapshot, RandomMapMission _mapMission)
		{
			// Records which city transform and path the snapshot belongs to before storing it; the
			// snapshot is added without checking for an existing match.
			_randomMatchSnapshot.cityTransformId = _mapMission.transform.name;
			_randomMatchSnapshot.pathTransformId = _mapMission.GetPathname();

			randonMatchs.Add(_randomMatchSnapshot);
			bModified = true;
		}

		/// <summary>
		/// Returns the first snapshot in insertion order that matches, or null if none does.
		/// </summary>
		public RandomMatchSnapshot SearchExistingRandomMatch(string pathId, UnityEngine.Transform _spawnPoint,
			MatchDifficulties _difficulty)
		{
			RandomMatchSnapshot result = null;
			foreach(RandomMatchSnapshot current in randonMatchs)
			{
				if(current.MatchWithPath(pathId, _spawnPoint, _difficulty))
				{
					result = current;
					break;
				}
			}

			return result;
		}

		public RandomMatchSnapshot SearchExistingRandomMatch(string _id)
		{
			RandomMatchSnapshot result = null;
			for (int i = 0; i < randonMatchs.Count; i++) 
			{
				RandomMatchSnapshot snapshot = randonMatchs[i];
				if(snapshot.id == _id)
				{
					result = snapshot;
					break;
				}
			}

			return result;
		}

		public void RemoveRandomMatch(string _id)
		{
			// Removes every snapshot with this id and marks the campaign modified even when
			// nothing matched.
			randonMatchs.RemoveAll(x => x.id == _id);
			bModified = true;
		}

		public bool IsModified()
		{
			return bModified;
		}

		public class PathProgress
		{
			public Dictionary<string, CampaignResultData> missionsData = new Dictionary<string, CampaignResultData>();
			public List<string> claimedMissionChests = new List<string>();

			/// <summary>
			/// A mission counts as played as soon as it has a result entry, even with zero stars,
			/// for example after CreateOrGetCampaignResult.
			/// </summary>
			public bool IsMissionPlayed(string _missionId)
			{
				return missionsData.ContainsKey(_missionId);
			}

			public bool IsChestClaimed(string _id)
			{
				return claimedMissionChests.Contains(_id);
			}

			public void ClaimChest(string _id)
			{
				claimedMissionChests.Add(_id);
			}
		}
	}

	[Serializable]
	public class CampaignResultData
	{
		public int stars;
	}

	public enum CampaignMissionState
	{
		DISABLED,
		AVAILABLE,
		ALREADY_PLAYED
	}
}
