using System.Collections.Generic;
using UnityEngine;

public abstract partial class GridManager : MonoBehaviour
{
    [System.Serializable]
    public class GridSize
    {

    }

    /// <summary>Size in slots of an object placed on the grid.</summary>
    protected abstract Vector2 GetSize(Transform t);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        if (!initialized)
        {
            CreateGrid();
        }
    }

    #region Public Methods
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CreateGrid()
    {
        // Creating the grid twice would discard every slot already filled, so later calls return
        // early.
        if (initialized)
        {
            return;
        }

        initialized = true;
        // The cell count truncates bounds size divided by squareSize, so a partial cell at the far
        // edge is dropped; for example bounds 10.5 wide with squareSize 2 gives 5 columns.
        int gridSizeX = (int)GetGridSize().x;
        int gridSizeZ = (int)GetGridSize().y;

        gridSlots = new Transform[gridSizeX, gridSizeZ];
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int z = 0; z < gridSizeZ; z++)
            {
                gridSlots[x, z] = null;
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool PlaceObjectInGrid(Transform _object, Vector2 _size, float _yOffset = 0f, bool _fillSpace = true)
    {
        bool objectPlaced = true;
        Transform intersectionObject = GetIntersectionObject(_object, _size);

        //If there is no intersection
        if (intersectionObject == null)
        {
            //Place Object
            SnapToGrid(_object, _size, _yOffset);
            //And fill space on the grid
            if (_fillSpace)
            {
                ToggleGridSlot(_object, _size, true);
            }
        }
        //If there is an intersection
        else
        {
            // This path places the object again through PlaceObjectInGrid, which applies a y
            // offset of 0, so _yOffset is applied again afterwards.
            objectPlaced = SearchAndPlaceFreeSpace(_object, _size, _fillSpace);
            if (objectPlaced)
            {
                Vector3 placedPos = _object.position;
                placedPos.y = _yOffset;
                _object.position = placedPos;
            }
        }

        // Toggling the object off and on again makes Unity run its OnDisable and OnEnable
        // callbacks after the move.
        _object.gameObject.SetActive(false);
        _object.gameObject.SetActive(true);
        return objectPlaced;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RemoveObjectFromGrid(Transform _object, Vector2 _size)
    {
        ToggleGridSlot(_object, _size, false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SnapToGrid(Transform _object, Vector2 _size, float _yOffset = 0f)
    {
        Vector3 pos = _object.position;
        // Odd widths are centred in a cell and even widths sit on a cell edge, with cells measured
        // from the grid origin; for example with the origin at zero, squareSize 2, x 5.3 and
        // width 3 give 4 + 1 = 5, but width 2 gives 4.
        float x = Mathf.Floor((pos.x - transform.position.x) / squareSize) * squareSize + transform.position.x + squareSize / 2f * (_size.x % 2);
        // The height is replaced by _yOffset rather than added to the current y.
        float y = _yOffset;
        Vector3 _pos = _object.position;
        float z = Mathf.Floor((_pos.z - transform.position.z) / squareSize) * squareSize + transform.position.z + squareSize / 2f * (_size.y % 2);
        _object.position = new Vector3(x, y, z);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool CheckIntersection(Transform _object, Vector2 _size)
    {
        return GetIntersectionObject(_object, _size) != null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    Transform GetIntersectionObject(Transform _object, Vector2 _size)
    {
        List<Transform> intersectionObject = null;
        //Transform to Logic coords
        Vector3 slotPosition = FromWorldCoordinatesToGrid(_object.position);

        //Get intersection
        intersectionObject = FindIntersectionObjects(_object, _size, (int)slotPosition.x, (int)slotPosition.z, true);
        if (intersectionObject.Count > 0)
        {
            return intersectionObject[0];
        }
        return null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public List<Transform> GetIntersectionObjects(Transform _object, Vector2 _size)
    {
        List<Transform> intersectionObject = null;
        //Transform to Logic coords
		Vector3 slotPosition = FromWorldCoordinatesToGrid(_object.position);

		//Get intersection
		intersectionObject = FindIntersectionObjects(_object, _size, (int)slotPosition.x, (int)slotPosition.z, false);
		return intersectionObject;
    }

    /// <summary>
    /// Find the grid slots if there are any intersection
    /// </summary>
    /// <param name="_object"></param>
    /// <param name="_size"></param>
    /// <param name="_stopIfIntersects"></param>
    /// <returns>
    /// If _stopIfIntersects returns the object with which it intersects
    /// else returns a list of objects with it intersects
    /// </returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private List<Transform> FindIntersectionObjects(Transform _object, Vector2 _size, int x, int y, bool _stopIfIntersects = true)
	{
		List<Transform> intersectionObjects = new List<Transform>();

		//Calculate bounds from position
		int floorValueX = Mathf.FloorToInt(_size.x / 2);
		int floorValueY = Mathf.FloorToInt(_size.y / 2);

		int isPairX = 0, isPairY = 0;
		if (_size.x % 2 != 0)
		{
			isPairX = 1;
		}
		if (_size.y % 2 != 0)
		{
			isPairY = 1;
		}

		int startX = x - floorValueX;
		int endX = x + floorValueX;
		int endY = y + floorValueY;
		int startY = y - floorValueY;

		// Start values are checked against the grid size with the parity subtracted, so a start
		// past the edge can still pass; the clamps below keep the loop inside the array.
		bool isOutOfBounds = startX < 0 || startX - isPairX > gridSlots.GetLength(0) ||
				endX < 0 || endX + isPairX > gridSlots.GetLength(0) ||
				endY < 0 || endY + isPairY > gridSlots.GetLength(1) ||
				startY < 0 || startY - isPairY > gridSlots.GetLength(1);

		if (isOutOfBounds)
		{
			// When a caller only needs one hit, an out-of-bounds footprint reports the object
			// itself as the blocker, which counts as an intersection.
			if (_stopIfIntersects)
			{
				intersectionObjects.Add(_object);
				return intersectionObjects;
			}
		}
		// Clamping to Length - 1 makes every index valid even when the bounds check did not return
		// early.
		startX = Mathf.Clamp(startX, 0, gridSlots.GetLength(0) - 1);
		endX = Mathf.Clamp(endX, 0, gridSlots.GetLength(0) - 1);
		endY = Mathf.Clamp(endY, 0, gridSlots.GetLength(1) - 1);
		startY = Mathf.Clamp(startY, 0, gridSlots.GetLength(1) - 1);

		//Loop through all slots
		for (int i = startX; i < endX + isPairX; i++)
		{
			for (int j = startY; j < endY + isPairY; j++)
			{
				//if there is any object in any of these slots it's not free
				if (gridSlots[i, j] != null && _object != null && gridSlots[i, j] != _object)
				{
					Transform newTransform = gridSlots[i, j];
					if (!intersectionObjects.Contains(newTransform))
					{
						intersectionObjects.Add(newTransform);
					}
					if (_stopIfIntersects)
					{
						break;
					}
				}
			}
			if (_stopIfIntersects && intersectionObjects.Count > 0)
			{
				break;
			}
		}
		return intersectionObjects;
	}

    /// <summary>
    /// Changes the full state of the slots in the matrix where the object fits in
    /// </summary>
    /// <param name="_object"></param>
    /// <param name="_size"></param>
    /// <param name="_fill"></param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ToggleGridSlot(Transform _object, Vector2 _size, bool _fill)
    {
        // Calculate bounds from position
        int floorValueX = Mathf.FloorToInt(_size.x / 2);
        int floorValueZ = Mathf.FloorToInt(_size.y / 2);
        Vector3 _coords = FromWorldCoordinatesToGrid(_object.position);
        int xFrom = (int)_coords.x - floorValueX;
        int xTo = (int)_coords.x + floorValueX;
        int zTo = (int)_coords.z + floorValueZ;
        int zFrom = (int)_coords.z - floorValueZ;

        //Clamp the values to max grid boundaries
        xFrom = Mathf.Clamp(xFrom, 0, gridSlots.GetLength(0));
        xTo = Mathf.Clamp(xTo, 0, gridSlots.GetLength(0));
        zTo = Mathf.Clamp(zTo, 0, gridSlots.GetLength(1));
        zFrom = Mathf.Clamp(zFrom, 0, gridSlots.GetLength(1));

        int isHorizontalPair = 0;
        int isVerticalPair = 0;
        if (_size.x % 2 != 0)
        {
            isHorizontalPair = 1;
        }
        if (_size.y % 2 != 0)
        {
            isVerticalPair = 1;
        }

        //Fill the full space that the object takes
        for (int x = xFrom; x < Mathf.Min(xTo + isHorizontalPair, gridSlots.GetLength(0)); x++)
        {
            for (int z = zFrom; z < Mathf.Min(zTo + isVerticalPair, gridSlots.GetLength(1)); z++)
            {
                if (_fill)
                {
                    gridSlots[x, z] = _object;
                }
                else if (!_fill && gridSlots[x, z] == _object)
                {
                    gridSlots[x, z] = null;
                }
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    bool SearchAndPlaceFreeSpace(Transform _object, Vector2 _size, bool _fillSpace = true)
    {
        List<Vector2> freeSlots = new List<Vector2>();
        Vector2 selectedSlot = new Vector2();
        Vector3 currentPosition = FromWorldCoordinatesToGrid(_object.position);
        Vector2 currentSlot = new Vector2(currentPosition.x, currentPosition.z);
        bool freeSpaceFound = false;

        // The scan uses bottom-left corners, up to the last corner that still fits at the far
        // edges.
        for (int x = 0; x <= gridSlots.GetLength(0) - _size.x; x++)
        {
            for (int y = 0; y <= gridSlots.GetLength(1) - _size.y; y++)
            {
                int heightTo = 0;
                Transform intersectionObject = GetIntersectionObjects(_object, _size, x, y, ref heightTo);
                if (intersectionObject != null)
                {
                    // When a blocker is found, y skips past the rows it is known to cover, which
                    // saves re-testing those corners; the loop increment adds the last row.
                    y += Mathf.Max(heightTo - 1, 0);
                }
                else
                {
                    // Each candidate is stored as a footprint centre, to match the centred
                    // convention used by the other searches.
                    freeSlots.Add(new Vector2(x + (int)_size.x / 2, y + (int)_size.y / 2));
                }
            }
        }

        //Find the closest free slot
        foreach (var potentialSlot in freeSlots)
        {
            // Distance is measured in cells from the object's current slot, and the first
            // candidate found wins when distances tie.
            if (!freeSpaceFound || Vector2.Distance(currentSlot, potentialSlot) < Vector2.Distance(currentSlot, selectedSlot))
            {
                selectedSlot = potentialSlot;
                freeSpaceFound = true;
            }
        }

        if (freeSpaceFound)
        {
            //Place object in the new position
            _object.position = FromGridCoordinatesToWorld((int)selectedSlot.x, (int)selectedSlot.y);
            //Fill grid if required
            if (_fillSpace)
            {
                // This re-enters PlaceObjectInGrid, so the free-space check runs again at the new
                // position.
                PlaceObjectInGrid(_object, _size, 0f, true);
            }
            else //If not, snap to grid (previous method does that already)
            {
                SnapToGrid(_object, _size, 0f);
            }
        }
        return freeSpaceFound;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    Transform GetIntersectionObjects(Transform _object, Vector2 _size, int x, int y, ref int yOccupied)
    {
        Transform objectInWay = null;
        int objectWidth = (int)_size.x;
        int objectHeight = (int)_size.y;
        int iFrom = x;
        int jFrom = y;
        int iTo = x + objectWidth;
        int jTo = y + objectHeight;

        // The end index is exclusive, so a footprint that ends exactly on the far edge is accepted.
        bool isOutOfBounds = iFrom < 0 ||
                             iFrom >= gridSlots.GetLength(0) ||
                             iTo < 0 ||
                             iTo > gridSlots.GetLength(0) ||
                             jTo < 0 ||
                             jTo > gridSlots.GetLength(1) ||
                             jFrom < 0 ||
                             jFrom >= gridSlots.GetLength(1);
        if (isOutOfBounds)
        {
            return _object;
        }

        //Return the first object found between those coords that is not the object to place
        for (int i = iFrom; i < iTo; i++)
        {
            for (int j = jFrom; j < jTo; j++)
            {
                //If there is something and it's not the object
                if (gridSlots[i, j] != null && _object != null && gridSlots[i, j] != _object)
                {
                    objectInWay = gridSlots[i, j];
                    // yOccupied is set only by the first blocker found; it counts rows from the
                    // start row to the far end of that blocker.
                    if (yOccupied == 0)
                    {
                        Vector2 objectInWaySize = GetSize(objectInWay);
                        yOccupied = j - jFrom + (int)objectInWaySize.y;
                    }
                    break;
                }
            }
            if (objectInWay != null)
            {
                return objectInWay;
            }
        }
        return objectInWay;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    Vector2 GetGridSize()
    {
        return new Vector2(bounds.size.x / squareSize, bounds.size.z / squareSize);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    Vector3 FromGridCoordinatesToWorld(int x, int y)
    {
        return transform.position + Vector3.right * x * squareSize + Vector3.forward * y * squareSize;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    Vector3 FromWorldCoordinatesToGrid(Vector3 _position)
    {
        // Grid coordinates are measured from this transform's position, which is the grid origin,
        // and floored to whole cells.
        Vector3 Coords = (_position - transform.position) / squareSize;
        Coords.x = Mathf.Floor(Coords.x);
        Coords.z = Mathf.Floor(Coords.z);
        return Coords;
    }

    #endregion
    #region DebugMethods

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnDrawGizmosSelected()
    {
        int gridSizeX = (int)GetGridSize().x;
        int gridSizeZ = (int)GetGridSize().y;

        Gizmos.color = Color.green;
        // Lines are drawn once per x and z pair, so each line is drawn many times over; the result
        // looks the same.
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int z = 0; z < gridSizeZ; z++)
            {
                Vector3 lineFrom = transform.position + Vector3.right * squareSize * x;
                Vector3 lineTo = transform.position + Vector3.right * squareSize * x + Vector3.forward * bounds.size.z;
                Gizmos.DrawLine(lineFrom, lineTo);

                lineFrom = transform.position + Vector3.forward * squareSize * z;
                lineTo = transform.position + Vector3.forward * squareSize * z + Vector3.right * bounds.size.x;
                Gizmos.DrawLine(lineFrom, lineTo);
            }
        }

        // In the editor before Awake has run, only the lines are drawn.
        if (gridSlots == null)
        {
            return;
        }

        Gizmos.color = new Color(Color.red.r, Color.red.g, Color.red.b, 1f);
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int z = 0; z < gridSizeZ; z++)
            {
                if (gridSlots[x, z] != null)
                {
                    Vector3 pos = FromGridCoordinatesToWorld(x, z);
                    Vector3 drawPos = pos +
                                      Vector3.forward * squareSize / 2f +
                                      Vector3.right * squareSize / 2f;
                    // Cubes are shrunk to 90% of a cell so that neighbouring occupied cells stay
                    // visibly separate.
                    Gizmos.DrawCube(drawPos, new Vector3(squareSize * .9f, .1f, squareSize * .9f));
                }
            }
        }
    }

    #endregion

}
