/*
 * Debug harness for the fighter AI. On each left mouse click it moves the fighter to the grid cell
 * under the cursor and asks its NewFighterAI for a target cell, using the fighter's movement stats
 * and the flee flag. Refresh runs the same query without moving the fighter.
 */
using Settworks.Hexagons;
using UnityEngine;

public partial class AITester : MonoBehaviour {
    public AbstractFighter fighter;
    public bool flee;
    private GFFGrid grid;

  private void Awake() {
    grid = FindObjectOfType<GFFGrid>();
    // The AI gets the grid here, before any Update or Refresh queries it.
    fighter.GetComponent<NewFighterAI>().Initialize(grid);
  }

  private void Update() {
    if (!Input.GetMouseButtonDown(0)) {
      return;
    }

    grid.ClearColor();

    NewFighterAI AI = fighter.GetComponent<NewFighterAI>();
    // A disabled fighter component no longer gets Update calls, so it cannot move itself away from
    // the placed cell.
    fighter.enabled = false;

    fighter.transform.position = grid.GetMouseGridPoint().Position3D();

    HexCoord targetCell = HexCoord.origin;
    AbstractFighter objective = null;
    bool atFlow = false;
    // The target, objective and flow results written to these locals are not read afterwards.
    AI.GetTargetCell((int)fighter.GetStatValue(StatType.MOVEMENT_POINTS), (int)fighter.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST), flee, false, ref targetCell, ref objective, ref atFlow, null);
  }

  public void Refresh() {
    HexCoord targetCell = HexCoord.origin;
    AbstractFighter objective = null;
    NewFighterAI AI = fighter.GetComponent<NewFighterAI>();
    bool atFlow = false;
    AI.GetTargetCell((int)fighter.GetStatValue(StatType.MOVEMENT_POINTS), (int)fighter.GetStatValue(StatType.NEAR_ENEMY_MOVEMENT_COST), flee, false, ref targetCell, ref objective, ref atFlow, null);
  }
}
