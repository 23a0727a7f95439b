/*
 * Stores scores in a dictionary keyed by the string form of their type. AddScore ignores a score
 * whose key is already present, but still returns the argument. GetScore returns null for unknown
 * types, and GetScores hands out the live dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public partial class BravoScoreSystem<T> : MonoBehaviour where T : struct, IConvertible, IComparable, IFormattable
{
    public BravoScore<T> AddScore(BravoScore<T> _newScore)
    {
        if (scores.ContainsKey(_newScore.GetKey()) == false)
        {
            scores.Add(_newScore.ScoreType.ToString(), _newScore);
        }
        return _newScore;
    }

    public BravoScore<T> GetScore(T _type)
    {
        if (scores.ContainsKey(_type.ToString()))
            return scores[_type.ToString()];
        return null;
    }

    public void ResetScores()
    {
        scores.Clear();
    }

    public Dictionary<string, BravoScore<T>> GetScores()
    {
        return scores;
    }
}
