/*
 * Holds the combat manager and a finished flag, plus lists of match types and concrete matches
 * kept as exceptions; both lists start empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnGoingMatchController
{
    public CombatManager combatManager;
    public bool isFinished;
}

public partial class OnGoingMatchController
{
    public List<BaseMatch> concreteMatchsExceptions = new List<BaseMatch>();
    public List<MatchTypes> matchTypeExceptions = new List<MatchTypes>();
}
