/*
 * Table of match difficulties per HQ level, where -1 marks a match as not playable. Both the HQ
 * level and the match index are clamped into range. Values past either end therefore read the last
 * row or entry, and negative values read the first.
 */
using UnityEngine;

public class ConsecutiveMatchesDifficultyTable : ScriptableObject
{
    public const float NON_PLAYABLE_DIFFICULTY = -1f;

    [System.Serializable]
    public class DifficultyForHqLevel
    {
        public float[] difficultyForMatches;

        /// <summary>
        /// Counts entries up to the first -1, so [1.0, 1.2, -1, 1.5] gives 2. A row with no -1
        /// gives its full length.
        /// </summary>
        public int GetPlayableMatchesCount()
        {
            int result = difficultyForMatches.Length;
            for(int i=0;i<difficultyForMatches.Length;i++)
            {
                if (!IsMatchPlayable(i))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        public float GetMatchDifficulty(int _matchIndex)
        {
            // Because of the clamp, any index past the end returns the last entry, so
            // IsMatchPlayable repeats the last entry's answer for such indexes. An empty row makes
            // the index -1 and throws.
            int index = Mathf.Clamp(_matchIndex, 0, difficultyForMatches.Length - 1);
            return difficultyForMatches[index];
        }

        public bool IsMatchPlayable(int _roundIndex)
        {
            float matchDifficulty = GetMatchDifficulty(_roundIndex);
            return (matchDifficulty != NON_PLAYABLE_DIFFICULTY);
        }
    }

    public DifficultyForHqLevel[] matchesDifficultyByHqLevel;

    private DifficultyForHqLevel GetMatchesDifficulty(int _hqLevel)
    {
        // The clamp needs at least one row; an empty table throws here.
        int index = Mathf.Clamp(_hqLevel, 0, matchesDifficultyByHqLevel.Length - 1);
        return matchesDifficultyByHqLevel[index];
    }

    public int GetPlayableMatchesCount(int _hqLevel)
    {
        DifficultyForHqLevel matchesDifficulty = GetMatchesDifficulty(_hqLevel);
        int playableMatchesCount = matchesDifficulty.GetPlayableMatchesCount();
        return playableMatchesCount;
    }

    public bool IsMatchPlayable(int _hqLevel, int _matchIndex)
    {
        DifficultyForHqLevel matchesDifficulty = GetMatchesDifficulty(_hqLevel);
        bool isPlayable = matchesDifficulty.IsMatchPlayable(_matchIndex);
        return isPlayable;
    }

    public float GetMatchDifficulty(int _hqLevel, int _matchIndex)
    {
        DifficultyForHqLevel matchesDifficulty = GetMatchesDifficulty(_hqLevel);
        float difficulty = matchesDifficulty.GetMatchDifficulty(_matchIndex);
        return difficulty;
    }
}
