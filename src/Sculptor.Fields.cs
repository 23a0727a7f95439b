/*
 * Two statue limit arrays and the array of sculptor statues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Sculptor
{
    public int[] maxColorStatuesAtLevel;
    public int[] maxStatuesAllowed;
    public SculptorStatue[] statues;
}
