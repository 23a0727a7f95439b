/*
 * Reports a grid object's footprint from its Building, or otherwise from its CityObstacle.
 */
using UnityEngine;

public partial class GFFGridManager : GridManager
{
protected override Vector2 GetSize(Transform t) {
        if (t.GetComponent<Building>() != null)
        {
            Building _building = t.GetComponent<Building>();
            return new Vector2(_building.xSize, _building.ySize);
        }

        // Any object without a Building is taken to be an obstacle.
        CityObstacle _obstacle = t.GetComponent<CityObstacle>();
        return new Vector2(_obstacle.xSize, _obstacle.ySize);
    }
}
