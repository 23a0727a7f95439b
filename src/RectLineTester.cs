/*
 * Visual debug tool for line of sight. When a grid cell is clicked, it draws the hex line from the
 * fighter's cell to the clicked cell, marks blocked cells black and open cells blue with their
 * index, and colors the target green. It then asks HexKit.Path for a route limited to cells on
 * that line, and if none is found it cuts the line at its first blocked cell. The last two cells
 * of what remains, or the origin for a line shorter than two, are checked for adjacent opposing
 * fighters, and each such cell is painted white. Start must run first, because it fetches the grid
 * and subscribes the handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Settworks.Hexagons;

public partial class RectLineTester : MonoBehaviour {
	public AbstractFighter fighter;
	public GFFGrid grid;
	public bool superCover;

	
	// Use this for initialization
	void Start () {
        // The inspector-assigned grid is replaced by the combat manager's grid, so
        // CombatManager.Instance must exist by Start.
        grid = CombatManager.Instance.Grid;
        grid.OnCellClicked += Grid_OnCellClicked;
	}
    private void Grid_OnCellClicked(HexCoord _targetCoord) {
        HexCoord originCoord = fighter.GetPoint();


        

        // Colors from the previous click are cleared so each click shows only its own line.
        grid.ClearColor();

        
        IEnumerable<HexCoord> hexCordsIEnum = HexKit.Line(originCoord, _targetCoord, superCover);
        List<HexCoord> hexCordsInLine = new List<HexCoord>(hexCordsIEnum);
        // The clicked coordinate is appended so it is always the last entry, which the
        // last-two-cells step below depends on.
        hexCordsInLine.Add(_targetCoord);
        grid.GetCell(_targetCoord).Color = Color.green;

        
        List<HexCoord> hexPathNodesInBetween = new List<HexCoord>();
        for (int i = 0; i<hexCordsInLine.Count; i++)
        {
            HexCoord hexCoord = hexCordsInLine[i];
            GFFGridCell cell = grid.GetCell(hexCoord);

            // A cell counts as blocked if it is a trap, cannot be stood on, or is inaccessible
            // when no fighter is passed.
            bool cellIsTrapOrWall = cell.IsATrap() || !cell.CanStay || !cell.IsAccessible(null);

            if (cellIsTrapOrWall)
            {
                cell.Color = Color.black;
                continue;
            }
            cell.Color = Color.blue;

            // The label uses the index in the full line, so blocked cells leave gaps in the L
            // numbering.
            cell.cellText.text = "L"+i;
            hexPathNodesInBetween.Add(hexCoord);
        }

        if (grid.IsInsideGrid(_targetCoord))
        {
            GFFGridCell targetCell = grid.GetCell(_targetCoord);
            AbstractFighter fighterInTargetCell = targetCell.GetFighterIfAny(!fighter.IsPlayer); //we want to find if the fighter took residence on the targetcell in the party the opponents are based in
            HexPathNode[] pathways;
            // The callback scores 0 for any coordinate that is off the grid, a trap, not stayable,
            // inaccessible to the target's occupant, or not on the drawn line, and 1 otherwise.
            bool foundPath = HexKit.Path(out pathways, originCoord, _targetCoord, (_pathNode, _coord) =>
            {
                GFFGridCell cell = grid.GetCell(_coord);

                if (!grid.IsInsideGrid(_coord) || cell.IsATrap() || !cell.CanStay || !cell.IsAccessible(fighterInTargetCell))
                    return 0;

                if (!hexCordsInLine.Contains(_coord))
                    return 0;

                return 1;
            }, true);
            


            if (foundPath)
            {
                
            } else
            {
                if (hexCordsInLine.Count > 0)
                {
                    // For example, with the line [A, B, C, D] and C blocked, valIt stops at 2 and
                    // RemoveRange(2, 2) leaves [A, B].
                    bool removedIncalculable = false;
                    int valIt = 0;
                    // If no cell is blocked, valIt stops at the end and nothing is removed.
                    while(!removedIncalculable && valIt < hexCordsInLine.Count)
                    {
                        HexCoord hexCord = hexCordsInLine[valIt];
                        GFFGridCell cell = grid.GetCell(hexCord);

                        bool cellIsTrapOrWall = cell.IsATrap() || !cell.CanStay || !cell.IsAccessible(null);

                        if (cellIsTrapOrWall)
                        {
                            removedIncalculable = true;
                            continue;
                        } else
                        {
                            valIt++;
                        }
                    }
                    hexCordsInLine.RemoveRange(valIt, (hexCordsInLine.Count-valIt));
                }
            }

            // The line [A, B, T] yields T and B. A line of zero or one cell falls back to the
            // origin.
            List<HexCoord> possibleInvalidationCells = new List<HexCoord>();
            if (hexCordsInLine.Count == 0)
            {
                possibleInvalidationCells.Add(originCoord);
            }
            if (hexCordsInLine.Count == 1)
            {
                possibleInvalidationCells.Add(originCoord);
            }
            if (hexCordsInLine.Count >=2)
            {
                possibleInvalidationCells.Add(hexCordsInLine[hexCordsInLine.Count-1]);
                possibleInvalidationCells.Add(hexCordsInLine[hexCordsInLine.Count - 2]);
            }


            Dictionary<HexCoord, List<AbstractFighter>> nearFighterCells = new Dictionary<HexCoord, List<AbstractFighter>>();
            List<HexCoord> listOfKeysOfDict = new List<HexCoord>();
            foreach (HexCoord possibleInvalidationCell in possibleInvalidationCells)
            {
                // Each neighbor is checked for a fighter of the side opposing this fighter. A cell
                // becomes a key only on its first such neighbor, and it then collects every
                // fighter found.
                foreach(HexCoord neighborOfPossible in possibleInvalidationCell.Neighbors(0))
                {
                    GFFGridCell cell = grid.GetCell(neighborOfPossible);
                    AbstractFighter fighterSupplement =cell.GetFighterIfAny(!fighter.IsPlayer);
                    if (fighterSupplement != null) {
                        if (!nearFighterCells.ContainsKey(possibleInvalidationCell))
                        {
                            nearFighterCells.Add(possibleInvalidationCell, new List<AbstractFighter>());
                            listOfKeysOfDict.Add(possibleInvalidationCell);
                        }
                        nearFighterCells[possibleInvalidationCell].Add(fighterSupplement);
                    }
                }
            }
            foreach (KeyValuePair<HexCoord,List<AbstractFighter>> entry in nearFighterCells)
            {
                // Only cells with at least one opposing neighbor were added as keys, so only those
                // turn white.
                grid.GetCell(entry.Key).Color = Color.white;
            }

            // This runs only for targets inside the grid, after the white marking.
            grid.ResetForNewRound();

            
            

        }


        

    }
}
