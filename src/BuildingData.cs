/*
 * Holds a building's saved state: position, level, prefab name, id, upgrade flag and the statue
 * bonuses that affect it, with the position kept as three doubles and converted to and from
 * Vector3.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingData
{
    public double positionX;
    public double positionY;
    public double positionZ;
    public int level;
    public string originalPrefab;
    public string id;
    public bool upgrading;
    /// <summary>
    /// Each instance gets its own empty dictionary, so Group methods work without further setup.
    /// </summary>
    public BonusData.Group statuesBonuses = new BonusData.Group { bonuses = new Dictionary<BonusTypes, List<string>>() };

    public BuildingData()
    {
    }

    /// <summary>
    /// A new building's record, with a new unique id.
    /// </summary>
    public BuildingData(Vector3 _position, int _level, string _originalPrefab)
    {
        SetPosition(_position);
        level = _level;
        originalPrefab = _originalPrefab;
        // Every call makes a fresh GUID; the parameterless constructor leaves id null.
        id = System.Guid.NewGuid().ToString();
    }

    public Vector3 GetPosition()
    {
        return new Vector3((float)positionX, (float)positionY, (float)positionZ);
    }

    public void SetPosition(Vector3 _position)
    {
        positionX = _position.x;
        positionY = _position.y;
        positionZ = _position.z;
    }

    public override string ToString()
    {
        // Prints only the X and Z coordinates; positionY is left out.
        return $"[BuildingData] ({positionX}, {positionZ}) LVL: {level} Prefab: {originalPrefab} ID: {id} Upgrading: {upgrading}";
    }
}
