/*
 * Mission button base whose Setup always returns true, ignoring the base result.
 */
using UnityEngine;

public abstract class ConquerMissionButton : AbstractMissionButton 
{
    public override bool Setup(MapMission _mission)
    {
        base.Setup(_mission);
        
        return true;
    }
}
