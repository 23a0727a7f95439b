/*
 * Tests footprint placement on a GFFGridManager's square cells. Placing snaps a transform onto the
 * grid and marks its cells. CheckIntersection reports whether a footprint overlaps marked cells.
 * Removing an object frees its cells. Each test sets the grid's bounds and cell size while it is
 * inactive, then places a second object on a spot that is already taken.
 */
using UnityEngine;
using Xunit;

// The city grid as the scene holds it: a GFFGridManager whose bounds and cell size are set before it wakes.
public class CityGridTests
{
    [Fact]
    public void ThingsArePlacedOnFreeCellsOnlyAndAMovedOneFreesItsCells()
    {
        Engine.Fresh();
        var holder = new GameObject("Grid");
        // Unity runs a component's Awake only once its object is active, so the bounds and square
        // size set below are already in place when the grid first reads them.
        holder.SetActive(false);
        var grid = holder.AddComponent<GFFGridManager>();
        grid.bounds = new Bounds(new Vector3(10f, 0f, 10f), new Vector3(20f, 0f, 20f));
        grid.squareSize = 2f;
        holder.SetActive(true);
        var size = new Vector2(2f, 2f);
        Transform first = new GameObject("Tree").AddComponent<CityObstacle>().transform;
        Transform second = new GameObject("Rock").AddComponent<CityObstacle>().transform;
        first.position = second.position = new Vector3(5.3f, 1f, 5.3f);

        Assert.True(grid.PlaceObjectInGrid(first, size));
        // The 5.3 position lands on (4, 0, 4): it is snapped to the 2-unit grid and dropped to the
        // ground.
        Assert.Equal(new Vector3(4f, 0f, 4f), first.position);
        Assert.True(grid.CheckIntersection(second, size));
        Assert.True(grid.PlaceObjectInGrid(second, size));
        Assert.NotEqual(first.position, second.position);
        Assert.False(grid.CheckIntersection(second, size));

        grid.RemoveObjectFromGrid(first, size);
        second.position = first.position;
        Assert.False(grid.CheckIntersection(second, size));
    }

    [Fact]
    public void AThingOnATakenSpotMovesToTheFreeColumnAtTheFarEdgeAtItsOwnHeight()
    {
        Engine.Fresh();
        var holder = new GameObject("Grid");
        holder.SetActive(false);
        var grid = holder.AddComponent<GFFGridManager>();
        // Bounds from 0 to 4 on x and z, with 2-unit squares, give a grid of two by two cells.
        grid.bounds = new Bounds(new Vector3(2f, 0f, 2f), new Vector3(4f, 0f, 4f));
        grid.squareSize = 2f;
        holder.SetActive(true);
        var size = new Vector2(1f, 2f);
        Transform first = new GameObject("Tree").AddComponent<CityObstacle>().transform;
        Transform second = new GameObject("Rock").AddComponent<CityObstacle>().transform;
        first.position = second.position = new Vector3(1f, 0f, 2f);

        Assert.True(grid.PlaceObjectInGrid(first, size, 0.5f));
        Assert.True(grid.PlaceObjectInGrid(second, size, 0.5f));
        // The taken spot at x 1 gives way to x 3, the far column; z is kept, and y becomes the 0.5
        // passed in.
        Assert.Equal(new Vector3(3f, 0.5f, 2f), second.position);
    }
}
