/*
 * Holds the ScoreSection reference for the war calculation section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCalculateWarSection
{
    public ScoreSection score;
}
