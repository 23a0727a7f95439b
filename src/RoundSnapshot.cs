/*
 * Holds the state of one round. Its power and loot metalevel are set through the two update
 * methods, and it keeps lists of fighter ids, positions, rotations and single-float scales.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoundSnapshot
{
    public int roundPower;
    public int roundMetalevel;

    public List<string> fightersIds = new List<string>();
    public List<Vector3> positions = new List<Vector3>();
    public List<Quaternion> rotations = new List<Quaternion>();
    public List<float> scales = new List<float>();

    public void UpdatePower(int _power)
    {
        roundPower = _power;
    }

    public void UpdateLootMetaLevel(int _lootMetaLevel)
    {
        roundMetalevel = _lootMetaLevel;   
    }
}
