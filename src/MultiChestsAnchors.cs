using System;
using UnityEngine;

/// <summary>
/// Scene anchors where the multi chests land, laid out in rows; one chest per anchor.
/// </summary>
public class MultiChestsAnchors : MonoBehaviour
{
    [Serializable]
    public class Row
    {
        public Transform[] columns;
    }

    public Row[] rows;

    public int GetAnchorsCount()
    {
        int _count = 0;
        for (int i = 0; i < rows.Length; i++)
        {
            _count += rows[i].columns.Length;
        }
        return _count;
    }
}
