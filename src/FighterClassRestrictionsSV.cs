/*
 * Tracks how many fighters of one type (or of any type, when the type is ALL) are still missing
 * from a required count. It counts the fighters that CombatManager returns plus the fighter
 * currently being placed. Initialize hooks the placement and removal events, and only player-side
 * events lead to Refresh, so CombatManager.Instance must exist before Initialize runs.
 */
using UnityEngine;

[System.Serializable]
public class FighterClassRestrictionsSV : MatchRestrictionSerializedValues
{
    public FighterTypes fighterType;
    public int quantity;

    /// <summary>
    /// Builds a restriction with the given type and required count, since the serialized fields are
    /// otherwise set only in the inspector.
    /// </summary>
    public static FighterClassRestrictionsSV CreateRestriction(FighterTypes _fighter, int _quantity)
    {
        FighterClassRestrictionsSV r = new FighterClassRestrictionsSV();
        r.quantity = _quantity;
        r.fighterType = _fighter;

        return r;
    }

    public override void Initialize()
    {
        CombatManager.Instance.placeFighterState.OnFighterPlaced += CombatManager_Instance_placeFighterState_OnFighterPlaced;
        CombatManager.Instance.OnFighterRemoved += this.HandleOnFighterRemoved;
    }

    public override bool IsMeetingRestriction()
    {
        //We want to know the difference between quantity (required fighters) and the actual fighter quantity
        int fightersTypesDiff = GetFightersTypeDiff();
        // True while the shortfall is positive, meaning at least one more matching fighter is
        // still required.
        return fightersTypesDiff > 0;
    }

    public int GetFightersTypeDiff()
    {
        // This local hides the field of the same name, so the required count is read further down
        // as this.quantity.
        int quantity = 0;

        if (fighterType == FighterTypes.ALL)
        {
            AbstractFighter[] allFighters = CombatManager.Instance.GetFighters(true);
            quantity = allFighters.Length;
        }
        else
        {
            AbstractFighter[] allFighters = CombatManager.Instance.GetFighters(true);
            for (int i = 0; i < allFighters.Length; i++)
            {
                if (allFighters[i].type == fighterType)
                    quantity++;
            }
        }

        // A fighter in the middle of placement is counted as present when it matches the type, or
        // always when the type is ALL.
        if (CombatManager.Instance.placeFighterState.FighterBeingPlaced != null)
        {
            if (CombatManager.Instance.placeFighterState.FighterBeingPlaced.type == fighterType || fighterType == FighterTypes.ALL)
            {
                quantity++;
            }
        }

        // For example, a requirement of 3 with two matching fighters plus one being placed gives
        // 0, and 5 counted fighters give -2, which the clamp turns into 0.
        return Mathf.Clamp(this.quantity - quantity, 0, int.MaxValue);
    }

    /// <summary>
    /// Placements by the non-player side are ignored.
    /// </summary>
    private void CombatManager_Instance_placeFighterState_OnFighterPlaced(FighterData _fighter, bool _isPlayer)
    {
        if (_isPlayer)
            Refresh();
    }

    private void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
    {
        if (_isPlayer)
            Refresh();
    }

    private void HandleOnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
    {
        if (_isPlayer)
            Refresh();
    }
}
