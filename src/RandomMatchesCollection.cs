/*
 * Finds the match collection for a level among several assets and reports which arena scene goes
 * with it.
 */
using System;
using UnityEngine;

public class RandomMatchesCollection : ScriptableObject
{
	public string levelId;

	public ChallengeMatch[] randomMatches;

	public static RandomMatchesCollection SearchRandomMatchesForLevel(string _level, RandomMatchesCollection[] _randomMatchesCollection, out string _OutBattleArenaSceneName)
	{
		if (_randomMatchesCollection == null || _randomMatchesCollection.Length == 0)
		{
			_OutBattleArenaSceneName = null;
			return null;
		}
		RandomMatchesCollection randomMatchesCollection = null;
		for (int i = 0; i < _randomMatchesCollection.Length; i++)
		{
			// Array order decides: the first entry tagged "ALL" or equal to the level wins.
			if (_randomMatchesCollection[i].levelId == "ALL" || _randomMatchesCollection[i].levelId == _level)
			{
				randomMatchesCollection = _randomMatchesCollection[i];
				break;
			}
		}
		if (randomMatchesCollection == null)
		{
			// With no match, a collection is drawn at random.
			randomMatchesCollection = _randomMatchesCollection[UnityEngine.Random.Range(0, _randomMatchesCollection.Length - 1)];
		}
		// An "ALL" collection takes the requested level as the scene name, so "ALL" asked for
		// level X yields scene X; otherwise the collection's own levelId is used.
		_OutBattleArenaSceneName = ((!(randomMatchesCollection.levelId == "ALL")) ? randomMatchesCollection.levelId : _level);
		return randomMatchesCollection;
	}
}
