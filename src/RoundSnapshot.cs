using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-round state; the fighter, position, rotation and scale lists are meant to line up by index.
/// </summary>
public class RoundSnapshot
{
    public int roundPower;
    public int roundMetalevel;

    public List<string> fightersIds;
    public List<Vector3> positions;
    public List<Quaternion> rotations;
    public List<float> scales;

    public void UpdatePower(int _power)
    {
        roundPower = _power;
    }

    public void UpdateLootMetaLevel(int _lootMetaLevel)
    {
        roundMetalevel = _lootMetaLevel;   
    }
}
