/*
 * Holds the difficulty tables for runs of consecutive matches and looks up the right table by run
 * length. Runs shorter than 2 skip the tables: every match is playable at modifier 1, and the
 * playable count is the run length itself. Longer runs pass the HQ level and match index on to the
 * chosen table.
 */
using UnityEngine;

public partial class ConsecutiveMatchesTables : MonoBehaviour {
    public ConsecutiveMatchesDifficultyTable[] consecutiveMatchesDifficultyTable;

    public static ConsecutiveMatchesTables Instance { get; private set; }

    private void Awake() {
        // A static instance shared by all callers; whichever instance runs Awake last is the one
        // used.
        Instance = this;
    }

    void Destroy() {
        Instance = null;
    }

    public int GetPlayableMatchesCount(int _consecutiveMatches, int _hqLevel) {
        if (_consecutiveMatches < 2) {
            return _consecutiveMatches;
        }

        ConsecutiveMatchesDifficultyTable consecutiveMatchesDifficultyTable = GetTableForConsecutiveMatches(_consecutiveMatches);

        int playableMatchesCount = consecutiveMatchesDifficultyTable.GetPlayableMatchesCount(_hqLevel);
        return playableMatchesCount;
    }

    public float GetMatchDifficultyModifier(int _consecutiveMatches, int _hqLevel, int _matchIndex) {
        float modifier = 1;

        if (_consecutiveMatches < 2) {
            return modifier;
        }

        ConsecutiveMatchesDifficultyTable consecutiveMatchesDifficultyTable = GetTableForConsecutiveMatches(_consecutiveMatches);

        modifier = consecutiveMatchesDifficultyTable.GetMatchDifficulty(_hqLevel, _matchIndex);

        // The table returns -1 when it has no value, and that falls back to no change (1).
        if (modifier == -1) {
            modifier = 1;
        }

        return modifier;
    }

    public bool IsMatchPlayable(int _consecutiveMatches, int _hqLevel, int _matchIndex) {
        bool playable = false;

        if (_consecutiveMatches < 2) {
            playable = true;
        } else {
            ConsecutiveMatchesDifficultyTable consecutiveMatchesDifficultyTable = GetTableForConsecutiveMatches(_consecutiveMatches);

            playable = consecutiveMatchesDifficultyTable.IsMatchPlayable(_hqLevel, _matchIndex);
        }

        return playable;
    }

    private ConsecutiveMatchesDifficultyTable GetTableForConsecutiveMatches(int _consecutiveMatches) {
        // A run of 2 maps to index 0 and 3 to index 1; the index is clamped, so with 3 tables a
        // run of 7 uses the last one.
        if (_consecutiveMatches >= 2) {
            _consecutiveMatches -= 2;
        }

        int index = Mathf.Clamp(_consecutiveMatches, 0, consecutiveMatchesDifficultyTable.Length - 1);

        return consecutiveMatchesDifficultyTable[index];
    }
}
