/*
 * Tests for the hex arena grid. ArenaGrid builds a 6-by-6 grid from a cell prefab while the grid's
 * object is inactive, types some cells as walls or a trap, then activates it so the grid's Awake
 * runs over the typed cells. Step prices one move through GetCellCost, and the tests pass it as
 * the cost function to HexKit's Spread and Path searches. Each test begins with Engine.Fresh, so
 * objects and static state from an earlier test are gone.
 */
using System.Linq;
using Settworks.Hexagons;
using UnityEngine;
using Xunit;

public class GridTests
{
    // As the arena scene holds it: cells made by the editor's CreateGrid, a few typed by the level
    // designer, and the grid's Awake running when the scene wakes.
    static GFFGrid ArenaGrid(params HexCoord[] walls)
    {
        // The prefab carries a text label and a sprite renderer as children, so each cell
        // CreateGrid copies from it has both.
        var prefab = new GameObject("cell");
        var cell = prefab.AddComponent<GFFGridCell>();
        cell.celltype = GFFGridCell.CellTypes.NORMAL;
        var label = new GameObject("label").AddComponent<UnityEngine.UI.Text>();
        label.transform.parent = prefab.transform;
        cell.cellText = label;
        cell.spriteRenderer = new GameObject("sprite").AddComponent<SpriteRenderer>();
        cell.spriteRenderer.transform.parent = prefab.transform;

        var arena = new GameObject("grid");
        arena.SetActive(false);
        var grid = arena.AddComponent<GFFGrid>();
        grid.cell = prefab;
        grid.width = 6;
        grid.height = 6;
        grid.CreateGrid();
        foreach (GFFGridCell c in grid.listOfCells)
            if (walls.Contains(c.hexCoord))
                c.celltype = GFFGridCell.CellTypes.WALL;
        // (2,-2) becomes a trap cell with no trap controller in the scene, which the first test
        // expects Awake to turn into a wall.
        grid.listOfCells.First(c => c.hexCoord == new HexCoord(2, -2)).celltype = GFFGridCell.CellTypes.TRAP_STAY;
        arena.SetActive(true);
        return grid;
    }

    static uint Step(GFFGrid grid, HexPathNode from, HexCoord to)
    {
        // The searches use the returned uint as the price of moving from the node to the target
        // cell; the trailing arguments are passed as null.
        return grid.GetCellCost(true, true, 1, from, to, null, null, null);
    }

    [Fact]
    public void TheArenaGridWakesWithEveryCellFoundByItsCoordinateAndItsWallsBlocked()
    {
        Engine.Fresh();
        var wall = new HexCoord(1, 0);
        GFFGrid grid = ArenaGrid(wall);

        // A width and height of 6 are expected to give 49 cells. Each cell must be inside the
        // grid, and GetCell must return that same instance for its coordinate.
        Assert.Equal(49, grid.listOfCells.Count);
        foreach (GFFGridCell c in grid.listOfCells)
        {
            Assert.True(grid.IsInsideGrid(c.hexCoord));
            Assert.Same(c, grid.GetCell(c.hexCoord));
            // After Awake each cell's own GameObject is expected to be inactive.
            Assert.False(c.gameObject.activeSelf);
        }
        Assert.False(grid.IsInsideGrid(new HexCoord(9, 0)));
        Assert.False(grid.IsInsideGrid(new HexCoord(999, 999)));

        Assert.False(grid.GetCell(wall).CanStay);
        Assert.True(grid.GetCell(HexCoord.origin).CanStay);
        // A trap cell with no trap controller is made a wall.
        Assert.Equal(GFFGridCell.CellTypes.WALL, grid.GetCell(new HexCoord(2, -2)).celltype);
        Assert.False(grid.GetCell(new HexCoord(2, -2)).CanStay);
    }

    [Fact]
    public void MovesSpreadAndPathAroundWallsAndStopAtTheGridEdge()
    {
        Engine.Fresh();
        var wall = new HexCoord(1, 0);
        GFFGrid grid = ArenaGrid(wall);

        // Spreads up to two steps from the origin, using Step as the cost. Every reached cell must
        // lie inside the grid, and none may be the wall.
        var reach = HexKit.Spread(HexCoord.origin, 2, (node, to) => Step(grid, node, to), false, true).ToList();
        Assert.DoesNotContain(reach, n => n.Location == wall);
        Assert.All(reach, n => Assert.True(grid.IsInsideGrid(n.Location)));
        // Behind the wall a cell costs one step more than its distance.
        Assert.DoesNotContain(reach, n => n.Location == new HexCoord(2, 0));
        // (-2,0) lies on the open side, so its path cost equals its distance: 2.
        Assert.Equal(2, reach.Single(n => n.Location == new HexCoord(-2, 0)).PathCost);

        HexPathNode[] path;
        // The straight line from the origin to (2,0) crosses the wall at (1,0), so the path must
        // go round it. It is expected to hold 3 nodes, none of them at the wall.
        Assert.True(HexKit.Path(out path, HexCoord.origin, new HexCoord(2, 0), (node, to) => Step(grid, node, to), true));
        Assert.Equal(3, path.Length);
        Assert.DoesNotContain(path, n => n.Location == wall);

        // Off the grid no step is priced, so no path leads there.
        Assert.False(HexKit.Path(out path, HexCoord.origin, new HexCoord(9, 0), (node, to) => Step(grid, node, to), true));
    }

    [Fact]
    public void AShownCellIsPaintedFromItsConfiguredType()
    {
        Engine.Fresh();
        var cell = new GameObject("cell").AddComponent<GFFGridCell>();
        new GameObject("sprite").AddComponent<SpriteRenderer>().transform.parent = cell.transform;
        cell.celltype = GFFGridCell.CellTypes.NORMAL;
        // Red is set for cells that cannot be stayed on, so painting the wrong colour would show:
        // a NORMAL cell is expected to be white.
        cell.cantStayColor = Color.red;

        // spriteRenderer is never assigned here, so the colour check depends on Initialize
        // reaching the child SpriteRenderer.
        cell.Initialize(true);

        Assert.True(cell.CanStay);
        Assert.Equal(Color.white, cell.spriteRenderer.color);
    }
}
