/*
 * Grid cell behaviour for a hex combat board: ConfigureCellAsType turns a CellTypes value and an
 * optional TrapController into the CanStay, AssignedTrap, isATrap and IsAHidingTrap state, and the
 * Color setter reads that state to tint the cell's sprite. Occupancy is not stored on the cell;
 * each query scans CombatManager's fighters and asks the grid which cell each one stands on. A
 * fighter can also reserve the cell, and the reservation is dropped automatically when that
 * fighter is killed. Initialize must run after celltype and AssignedTrap are set, because it
 * configures the cell before recolouring it.
 */
using Settworks.Hexagons;
using UnityEngine;

[SelectionBase]
public partial class GFFGridCell : MonoBehaviour
{
    public bool endsJustInTheBorder;

    public Color cantStayColor;
    public UnityEngine.UI.Text cellText;
    public CellTypes celltype;
    public HexCoord hexCoord;
    public bool isATrap;
    private bool m_isAHidingTrap;
    public Color obstacleColor;
    public AbstractFighter reservedBy;
    public SpriteRenderer spriteRenderer;

    public enum CellTypes { NONE, EMPTY, NORMAL, WALL, CLIFF, TRAP_STAY, TRAP_CANT_STAY, TRAP_SKILL }


    bool canStay;
    public bool CanStay
    {
        get
        {
            return canStay;
        }

        set
        {
            canStay = value;
        }
    }

    TrapController assignedTrap;

    public TrapController AssignedTrap
    {
        get
        {
            return assignedTrap;
        }

        set
        {
            assignedTrap = value;
        }
    }

    public bool IsAHidingTrap
    {
        get
        {
            return m_isAHidingTrap;
        }
    }

    /// <summary>
    /// Configuring first matters because the Color setter below branches on isATrap and CanStay,
    /// which ConfigureCellAsType sets.
    /// </summary>
    public void Initialize(bool _showGrid)
    {
        ConfigureCellAsType(celltype, AssignedTrap);

        if (_showGrid)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            // Reassigns the sprite's current colour through the setter so trap and no-stay
            // overrides are applied; the getter reads spriteRenderer, so it must be fetched on the
            // line above first.
            Color = Color;
        }

    }

    public void SetHexCoord(HexCoord _hexCoord)
    {
        hexCoord = _hexCoord;
    }

    public bool IsAccessible(AbstractFighter _ignoreFighter = null)
    {
        var _a = OccupiedBy(true, _ignoreFighter);
        var _b = OccupiedBy(false, _ignoreFighter);
        // A reservation blocks access unless the caller passes the reserving fighter as the one to
        // ignore: reserved by A and ignoring null or B gives false, ignoring A gives true.
        var _c = !((reservedBy != null && _ignoreFighter == null) || (reservedBy != null && _ignoreFighter != reservedBy));
        return !_a && !_b && _c;

    }


    public bool IsATrap()
    {
        return isATrap;
    }

    public bool OccupiedBy(bool _player, AbstractFighter _ignoreFighter = null)
    {
        return GetFighterIfAny(_player, _ignoreFighter) != null;
    }


    /// <summary>
    /// Linear scan over every fighter of the given side, resolving each one's cell from its
    /// transform; returns the first fighter found on this cell, or null.
    /// </summary>
    public AbstractFighter GetFighterIfAny(bool _player, AbstractFighter _ignoreFighter = null, bool includeBanners = false)
    {
        AbstractFighter _the = null;

        var _crowd = CombatManager.Instance.GetFighters(_player, null, false, includeBanners);

        for (int i = 0; i < _crowd.Length; i++)
        {
            var _respawning = _crowd[i];

            if (_ignoreFighter != null && _respawning == _ignoreFighter)
            {
                continue;
            }
                
            var _grid = CombatManager.Instance.Grid;
            GFFGridCell _gridCell = _grid.GetCell(_respawning.MyTransform);

            if (_gridCell == this)
            {
                _the = _respawning;
                break;
            }
        }
        return _the;
    }

    /// <summary>
    /// Unlike GetFighterIfAny, banners are always included and the loop does not stop early, so if
    /// several stand here, the last banner and the last non-banner in the list are reported.
    /// </summary>
    public AbstractFighter GetFighterAndTargetBannerIfAny(bool _player, out AbstractFighter targetBanner, AbstractFighter _ignoreFighter = null)
    {
        AbstractFighter _the = null;
        targetBanner = null;
        var _crowd = CombatManager.Instance.GetFighters(_player, null, false, true);

        for (int i = 0; i < _crowd.Length; i++)
        {
            var _respawning = _crowd[i];

            if (_ignoreFighter != null && _respawning == _ignoreFighter)
            {
                continue;
            }
                
            var _grid = CombatManager.Instance.Grid;
            GFFGridCell _gridCell = _grid.GetCell(_respawning.MyTransform);

            if(_gridCell == this)
            {
                if (_respawning.IsBanner)
                {
                    targetBanner = _respawning;
                }
                else
                {
                    _the = _respawning;
                }
            }
        }
        return _the;
    }

    public void DrawWeight(float _weight)
    {
        cellText.text = _weight.ToString("0,00");
    }

    /// <summary>
    /// Every cell costs the same, whatever its type.
    /// </summary>
    public float Cost()
    {
        return 1.0f;
    }
    
    public Color Color
    {
        get
        {
            return spriteRenderer.color;
        }
        // The assigned value is used only for a non-trap cell where fighters can stay; every other
        // case ignores it in favour of obstacleColor, blue or cantStayColor.
        set
        {
            if(spriteRenderer == null)
            {
                spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
              

            if (IsATrap())
            {
                if (CanStay)
                {
                    spriteRenderer.color = obstacleColor;

                }
                else if (celltype == CellTypes.CLIFF)
                {
                    spriteRenderer.color = Color.blue;

                }
                else
                {
                    spriteRenderer.color = cantStayColor;
                }
            }
            else
            {
                if (CanStay)
                {
                        spriteRenderer.color = value;
                }
                else
                {
                    spriteRenderer.color = cantStayColor;

                }
            }
        }
    }

    public void ConfigureCellAsType(CellTypes _celltype, TrapController _trapController = null)
    {
        // A stay or no-stay trap type without a controller is turned into a wall.
        if ((_celltype == CellTypes.TRAP_CANT_STAY || _celltype == CellTypes.TRAP_STAY) && _trapController == null)
        {
            _celltype = CellTypes.WALL;
        }

        // Reset on every call so a cell reconfigured from TRAP_SKILL stops counting as a hiding
        // trap.
        m_isAHidingTrap = false;
        TrapController _assigned;

        switch (_celltype)
        {

            case CellTypes.NORMAL:
                CanStay = true;
                _assigned = _trapController;

                break;

            case CellTypes.TRAP_CANT_STAY:
                CanStay = false;
                _assigned = _trapController;
                break;

            case CellTypes.TRAP_STAY:
                CanStay = true;
                _assigned = _trapController;

                break;

            case CellTypes.WALL:
                CanStay = false;
                _assigned = null;
                break;

            case CellTypes.CLIFF:
                CanStay = false;
                _assigned = null;
                break;

            case CellTypes.TRAP_SKILL:
                CanStay = true;
                m_isAHidingTrap = true;
                _assigned = _trapController;
                break;              

            // NONE and EMPTY leave CanStay at whatever value it already had.
            default:
                _assigned = null;
                break;
        }

        AssignedTrap = _assigned;
        celltype = _celltype;

        // Any cell with a controller counts as a trap, NORMAL included, except TRAP_SKILL, whose
        // trap stays hidden so isATrap is false.
        if(AssignedTrap != null && !m_isAHidingTrap)
        {
            isATrap = true;
        }
        else
        {
            isATrap = false;
        }
    }

    /// <summary>
    /// The first reservation wins and dead fighters cannot reserve; subscribing to OnKill lets the
    /// cell release itself when the reserver dies.
    /// </summary>
    public void Reserve(AbstractFighter _who)
    {
        if (reservedBy != null)
        {
            return;
        }

        if (_who.IsDead())
        {
            return;
        }

        reservedBy = _who;
        reservedBy.MyLifeModule.OnKill += ReservedBy_MyLifeModule_OnKill;

    }

    /// <summary>
    /// Only the fighter holding the reservation can cancel it; the OnKill handler is removed as
    /// well so it is not subscribed twice after a later reservation.
    /// </summary>
    public void CancelReserve(AbstractFighter _who)
    {
        if (reservedBy == _who)
        {
            reservedBy.MyLifeModule.OnKill -= ReservedBy_MyLifeModule_OnKill;
            reservedBy = null;
        }
    }

    void ReservedBy_MyLifeModule_OnKill(GameObject _who)
    {
        // The event passes a GameObject, so it is matched against the reserver's own object before
        // releasing.
        if(reservedBy != null && _who == reservedBy.gameObject)
        {
            CancelReserve(reservedBy);
        }
    }

    public AbstractFighter WhoHasReserved()
    {
        return reservedBy;
    }

}
