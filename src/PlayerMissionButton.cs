/*
 * Runs the inherited mission setup but always returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMissionButton : ConquerMissionButton
{
    public override bool Setup(MapMission _mission)
    {
        base.Setup(_mission);
        return true;
    }
}
