/*
 * Gives MapManagerGenerateChallengeState an appear-particles object, a mission-button prefab and a
 * private back-reference to its MapManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MapManagerGenerateChallengeState
{
    public GameObject challengeAppearParticles;
    public AbstractMissionButton challengeVisualPrefab;
    private MapManager myOwner;
}
