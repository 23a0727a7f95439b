/*
 * Holds the RandomMapMission a button shows, with its power and time-left text meshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RandomMissionButton
{
    public EasyFontTextMesh power;
    public RandomMapMission randomMapMission;
    public EasyFontTextMesh timeLeftLabel;
}
