/*
 * Maps string keys to BravoScore<T> entries; scores is null until it is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BravoScoreSystem<T>
{
    public Dictionary<string, BravoScore<T>> scores;
}
