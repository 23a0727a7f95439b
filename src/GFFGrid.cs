/*
 * Builds a grid of hex cell objects under this component, indexes them for fast lookup, and
 * answers combat queries on it: what is occupied, step costs, reachable areas, paths, attack
 * ranges, lines and cone areas. Awake creates the cells when none exist, sizes a 2D lookup array
 * from the q and r span of the cells and sets m_isSetup before filling the Cells dictionary; after
 * that, IsInsideGrid and GetCell use the array instead of the rectangle bounds or dictionary.
 * Movement queries first cache fighter positions into two parallel arrays that GetCellCost reads
 * by index. Spread and path results overwrite currentListOfPoints and are returned as copies, and
 * cells are recolored along the way. Left mouse clicks go out through the two click events.
 */
using System;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

public partial class GFFGrid : MonoBehaviour
{
    /// <summary>
    /// Set to true in the static constructor; passed to HexKit.Spread and also gates the range cap
    /// at the end of GetCellCost.
    /// </summary>
    private static readonly bool PERMISSIVE;
    private static readonly bool UNIFORM_ON_ENTRY = false;
    /// <summary>
    /// Set to 60 in the static constructor; it is the base angle GetEnemiesInAttackArea uses to
    /// widen a cone per unit of radius.
    /// </summary>
    private static readonly int SEXTANT_ANGLE;

    /// <summary>
    /// Two corners, low then high, built from width and height; IsInsideGrid uses them only before
    /// m_isSetup is true.
    /// </summary>
    public HexCoord[] bounds;
    public GameObject cell;
    public LayerMask clickLayer;
    public List<HexCoord> currentEnemiesPoints = new List<HexCoord>();
    /// <summary>
    /// Shared result buffer: StartSelectingCell and GetAStarPath overwrite it through
    /// FillCurrentPointList and return a copy, so a returned array is not changed by later calls.
    /// </summary>
    public List<HexPathNode> currentListOfPoints = new List<HexPathNode>();
    public Color defaultColor;
    /// <summary>
    /// Parallel to the enemy array last passed to CacheFighterLocations: entry i is that fighter's
    /// point, so GetCellCost must receive the same array that was cached.
    /// </summary>
    public HexCoord[] enemyFighterLocations;
    public float height;
    public GFFGridCell latestCellSelected;
    public List<GFFGridCell> listOfCells = new List<GFFGridCell>();
    private bool m_isSetup;
    /// <summary>
    /// Indexed as [q + m_xOffset, r + m_yOffset]; slots with no cell stay null, which IsInsideGrid
    /// treats as outside the grid.
    /// </summary>
    private GFFGridCell[,] m_lookupArray;
    private int m_xLength;
    private int m_xOffset;
    private int m_yLength;
    private int m_yOffset;
    public HexCoord mouseHex;
    /// <summary>
    /// Parallel to the friend array last passed to CacheFighterLocations, read by index in
    /// GetCellCost.
    /// </summary>
    public HexCoord[] playerFighterLocations;
    public bool showGrid;
    public float width;

    public event CellClickedHandler OnCellClicked;

    public event EnemyCellClickedHandler OnEnemyCellClicked;

    /// <summary>
    /// Rebuilt empty in CreateGrid and filled in Initialize; GetCell(Transform) and
    /// GetCell(HexPathNode) index it directly, so an absent key makes them throw.
    /// </summary>
    public Dictionary<HexCoord, GFFGridCell> Cells { get; private set; }

    static GFFGrid()
    {
        PERMISSIVE = true;
        SEXTANT_ANGLE = 60;
    }

    private void Awake()
    {
        // showGrid is forced off before Initialize runs, so ToggleGrid at its end deactivates
        // every cell object.
        showGrid = false;

        if (!IsGridCreated()) 
            CreateGrid();

        // Finds the bounding box of the cells' q and r so the lookup array covers exactly their
        // span.
        int xMin = int.MaxValue;
        int xMax = int.MinValue;
        int yMin = int.MaxValue;
        int yMax = int.MinValue;

        for (int i = 0; i < listOfCells.Count; i++)
        {
            int x = listOfCells[i].hexCoord.q;
            int y = listOfCells[i].hexCoord.r;

            if (x < xMin)
                xMin = x;

            if (x > xMax)
                xMax = x;

            if (y < yMin)
                yMin = y;

            if (y > yMax)
                yMax = y;
        }

        // Example: q ranging from -3 to 4 gives a width of 8 and an offset of 3, so q = -3 lands
        // in column 0 and q = 4 in column 7.
        int xWidth = xMax - xMin + 1; 
        int yHeight = yMax - yMin + 1;

        m_xLength = xWidth;
        m_yLength = yHeight;
        m_xOffset = -xMin;
        m_yOffset = -yMin;

        m_lookupArray = new GFFGridCell[m_xLength, m_yLength];

        for (int i = 0; i < listOfCells.Count; i++)
        {
            int x = listOfCells[i].hexCoord.q + m_xOffset;
            int y = listOfCells[i].hexCoord.r + m_yOffset;

            m_lookupArray[x, y] = listOfCells[i];
        }

        // Must be set before Initialize and any later query, because IsInsideGrid and GetCell
        // switch to the lookup array only once this flag is true.
        m_isSetup = true;

        HexKit.CacheNeighbors(listOfCells, m_xLength, m_yLength, m_xOffset, m_yOffset);

        Initialize();
    }

    private void OnDestroy()
    {
        HexKit.Dispose();
    }

    private void Update()
    {
        // Only the left mouse button is handled; the grid point comes from a raycast and is (999,
        // 999) when nothing is hit.
        if (Input.GetMouseButtonDown(0))
            Click(GetMouseGridPoint());
    }

    public void CreateGrid()
    {
        // DestroyImmediate is used so existing cells disappear at once, even outside play mode;
        // null entries left by already destroyed cells are skipped.
        foreach (GFFGridCell _cell in listOfCells)
        {
            if (_cell == null) continue;
            DestroyImmediate(_cell.gameObject);
        }

        listOfCells.Clear();

        bounds = new HexCoord[2];

        // Corners are the floored half sizes: a width of 10 gives offsets -5 and 5, a width of 9
        // gives -5 and 4, so odd sizes lean toward the negative side.
        bounds[0] = HexCoord.AtOffset(Mathf.FloorToInt(width / -2f), Mathf.FloorToInt(height / -2f));

        bounds[1] = HexCoord.AtOffset(Mathf.FloorToInt(width / 2f), Mathf.FloorToInt(height / 2f));
        Cells = new Dictionary<HexCoord, GFFGridCell>();

        // Every point in the rectangle gets a cell instance, placed at its 3D position, keeping
        // the prefab's rotation and parented to the grid.
        var pointsEnumerable = HexKit.WithinRect(bounds[0], bounds[1], false);

        foreach (HexCoord _point in pointsEnumerable)
        {
            GFFGridCell _newCell;

            GameObject _newObject = Instantiate(cell, _point.Position3D(), cell.transform.rotation);
            _newObject.transform.parent = transform;
            _newCell = _newObject.GetComponent<GFFGridCell>();

            _newCell.name = "Cell" + _point;
            _newCell.cellText.text = _point.ToString();
            // The label set from the coordinate is overwritten here, so each cell ends up showing
            // its hex distance from the origin.
            _newCell.cellText.text = HexCoord.Distance(_point, HexCoord.origin).ToString();
            _newCell.SetHexCoord(_point);
            _newCell.Color = defaultColor;

            listOfCells.Add(_newCell);
        }
    }

    private bool IsOdd(float _value)
    {
        return _value % 2f == 0f;
    }

    private void Initialize()
    {
        // Recomputes the same bounds as CreateGrid, so they also hold when the cells existed
        // before Awake and CreateGrid was skipped.
        bounds = new HexCoord[2];
        bounds[0] = HexCoord.AtOffset(Mathf.FloorToInt(width / -2f), Mathf.FloorToInt(height / -2f));

        bounds[1] = HexCoord.AtOffset(Mathf.FloorToInt(width / 2f), Mathf.FloorToInt(height / 2f));
        Cells = new Dictionary<HexCoord, GFFGridCell>();

        foreach (GFFGridCell _cell in listOfCells)
        {
            _cell.Initialize(showGrid);

            // Dictionary.Add throws on a duplicate key, so two cells sharing a hexCoord stop
            // initialization here.
            Cells.Add(_cell.hexCoord, _cell);
        }

        ToggleGrid(showGrid);
    }

    public void ToggleGrid(bool _toggle)
    {
        foreach (GFFGridCell _cell in listOfCells)
            _cell.gameObject.SetActive(_toggle);
    }

    public bool IsGridCreated()
    {
        return listOfCells != null && listOfCells.Count > 0;
    }

    private void Click(HexCoord _clickGridPoint)
    {
        // The cell-click path runs only while someone is subscribed; the selected cell is
        // recolored after the handler returns.
        if (OnCellClicked != null)
        {
            bool _boolWhenClicked = true;
            bool _boolIsInsideGrid = IsInsideGrid(_clickGridPoint);

            OnCellClicked(_clickGridPoint);

            if (_boolWhenClicked)
            {
                // UpdateLatestSelectedCell raycasts the mouse again instead of using
                // _clickGridPoint, so the highlighted cell is the one under the cursor now.
                if (_boolIsInsideGrid)
                    UpdateLatestSelectedCell(Color.yellow);
            }
            else
            {
                if (_boolIsInsideGrid)
                    UpdateLatestSelectedCell(Color.red);
            }
        }

        if (OnEnemyCellClicked != null)
        {
            bool _boolTargetingEnemy;
            // The current step target is cast to AbstractFighter; the click is checked against
            // that fighter's point and its ATTACK_RANGE stat.
            AbstractFighter _target = CombatManager.Instance.TurnsManager.StepTarget as AbstractFighter;
            // The click counts as a target at any distance up to and including the attack range.
            _boolTargetingEnemy = HexCoord.Distance(_target.GetPoint(), _clickGridPoint) <= (int)_target.GetStatValue(StatType.ATTACK_RANGE);

            // Only a click inside the grid and within range highlights the cell red and raises the
            // enemy event.
            if (IsInsideGrid(_clickGridPoint) && _boolTargetingEnemy)
            {
                UpdateLatestSelectedCell(Color.red);
                OnEnemyCellClicked(_clickGridPoint);
            }
        }
    }

    private void UpdateLatestSelectedCell(Color _newColor)
    {
        // The previously selected cell goes back to defaultColor before the new one is looked up,
        // so at most one cell keeps the highlight.
        if (latestCellSelected != null)
            latestCellSelected.Color = defaultColor;

        latestCellSelected = GetCell(GetMouseGridPoint());

        if (latestCellSelected != null)
            latestCellSelected.Color = _newColor;
    }

    public void ResetForNewRound()
    {
        currentListOfPoints.Clear();
    }

    /// <summary>
    /// Like IsAccessible, but a point also counts as blocked when a banner from
    /// GetBanners(!isPlayer) has its fighter standing there; dead fighters never block.
    /// </summary>
    public bool IsAccesibleForFighter(HexCoord _point, bool isPlayer)
    {
        var accesible = true;

        var fighters = CombatManager.Instance.GetFighters();

        for (int i = 0; i < fighters.Length; i++)
        {
            var fighter = fighters[i];

            if (fighter.IsDead())
                continue;

            if (fighter.GetPoint() == _point)
            {
                accesible = false;
                break;
            }
        }

        if (accesible)
        {
            // Banners are checked only when no living fighter already occupies the point.
            var targetBanners = TargetBanner.GetBanners(!isPlayer);

            for (int i = 0; i < targetBanners.Count; i++)
            {
                var targetBanner = targetBanners[i];

                var fighter = targetBanner.Fighter;

                if (fighter.GetPoint() == _point)
                {
                    accesible = false;
                    break;
                }
            }
        }

        return accesible;
    }

    /// <summary>
    /// True unless a living fighter stands on the point; banners play no part here.
    /// </summary>
    public bool IsAccessible(HexCoord _point)
    {
        bool _isAccessible = true;

        AbstractFighter[] fighters = CombatManager.Instance.GetFighters();

        for (int i = 0; i < fighters.Length; i++)
        {
            AbstractFighter _fighter = fighters[i];

            if (_fighter.IsDead()) continue;

            HexCoord _fighterPoint = _fighter.GetPoint();

            if (_fighterPoint == _point)
            {
                _isAccessible = false;
                break;
            }
        }

        return _isAccessible;
    }

    /// <summary>
    /// Once set up, a point is inside only when its offset indices fall within the array and a cell
    /// exists in that slot, so holes inside the bounding box count as outside.
    /// </summary>
    public bool IsInsideGrid(HexCoord _point)
    {
        if (m_isSetup)
        {
            int x = _point.q + m_xOffset; 
            int y = _point.r + m_yOffset;

            bool _boolInside = x < m_xLength && x >= 0;
            bool _boolIsInside = _boolInside && y < m_yLength && y >= 0;

            if (_boolIsInside)
            {
                GFFGridCell _cell = m_lookupArray[x, y];

                return _cell != null; //If it exists we have an explicit match
            }
            else
                return false; //If it's out of bounds, we don't care
        }

        // Before setup there is no lookup array, so the rectangle corners in bounds decide.
        return _point.IsWithinRectangle(bounds[0], bounds[1]);
    }

    /// <summary>
    /// Colors every cell reachable from the fighter within _range and writes each cell's path cost
    /// into its label; the fighter's own cell is then turned blue.
    /// </summary>
    public HexPathNode[] StartSelectingCell(AbstractFighter _who, int _range, Color _color, int _costOfMovingInEnemyArea = 1, bool _forceAccesible = false)
    {
        AbstractFighter[] friends = CombatManager.Instance.GetFighters(_who.IsPlayer, _who, true);
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!_who.IsPlayer, null, true);

        // Caches positions from the same friends and enemies arrays the cost callback receives,
        // keeping the index pairing that GetCellCost relies on.
        CacheFighterLocations(friends, enemies);

        HexCoord _origin = _who.GetPoint();

        // _range is given both to the spread and to GetCellCost as _maxRange, so with PERMISSIVE a
        // step whose cost would exceed the range costs 0.
        IEnumerable<HexPathNode> result = HexKit.Spread(
            _origin,
            _range,
            (pathNode, newPoint) => GetCellCost(_forceAccesible, _who.IsPlayer, _costOfMovingInEnemyArea, pathNode, newPoint, _who, friends, enemies, _range),
            UNIFORM_ON_ENTRY,
            PERMISSIVE);

        FillCurrentPointList(result);

        foreach (HexPathNode _pathNode in currentListOfPoints)
        {
            GetCell(_pathNode).Color = _color;
            GetCell(_pathNode).cellText.text = _pathNode.PathCost.ToString();
        }

        GetCell(_who.MyTransform).Color = Color.blue;

        return currentListOfPoints.ToArray();
    }

    /// <summary>
    /// Appends each enemy's point to currentEnemiesPoints without clearing it first, and paints
    /// those cells red.
    /// </summary>
    public void StartSelectingEnemies(AbstractFighter[] _enemies)
    {
        AbstractFighter[] _enemiesInRange = _enemies;

        for (int i = 0; i < _enemiesInRange.Length; i++)
        {
            AbstractFighter _enemy = _enemiesInRange[i];

            HexCoord _pointInGrid = _enemy.GetPoint();

            currentEnemiesPoints.Add(_pointInGrid);
            GetCell(_pointInGrid).Color = Color.red;
        }
    }

    /// <summary>
    /// Convenience overload: starts from the fighter's current point and uses its own side.
    /// </summary>
    public HexPathNode[] GetAStarPath(AbstractFighter _who, HexCoord _targetCell, Color _color, int _costOfMovingInEnemyArea = 1)
    {
        HexCoord _startPoint = _who.GetPoint();

        return GetAStarPath(_who, _startPoint, _targetCell, _who.IsPlayer, _color, _costOfMovingInEnemyArea);
    }

    /// <summary>
    /// Returns null when start and target match or no path exists; otherwise a copy of the path,
    /// after coloring it unless _color is Color.clear.
    /// </summary>
    public HexPathNode[] GetAStarPath(AbstractFighter _who, HexCoord _startPoint, HexCoord _targetPoint, bool _isPlayer, Color _color, int _costOfMovingInEnemyArea = 1, bool _ignoreFriends = false, bool _ignoreEnemies = false, bool limitPathToCandidatePoints = false, bool includeBanners = false)
    {
        IEnumerable<HexCoord> _results = null;

        HexCoord _squareOne;
        HexCoord _squareTwo;

        int _ring = 0; // Ring around the target cell

        int _shortestDistance; // Shortest distance from one cell to another
        bool _foundCell;
        _squareOne = _startPoint;
        _squareTwo = _targetPoint;

        if (HexCoord.Distance(_startPoint, _targetPoint) == 0)
            return null;

        // An occupied target is swapped for the free cell nearest the start on rings 1 to 3 around
        // it; if none qualifies, the original target is kept.
        if (!IsAccesibleForFighter(_squareTwo, _who.IsPlayer))
        {
            _ring = 1;

            while (_results == null && _ring < 4)
            {
                // _results stays null when a ring yields no usable cell, which keeps the loop
                // going to the next ring; a ring with a hit ends the search.
                _results = HexKit.Ring(_squareTwo, _ring, 0);
                _ring++;

                if (_results == null)
                    continue;

                _shortestDistance = int.MaxValue;
                _foundCell = false;

                foreach (HexCoord _result in _results)
                {
                    if (!IsInsideGrid(_result))
                    {
                        continue;
                    }

                    GFFGridCell _cell = GetCell(_result);

                    // A substitute must be free of fighters and banners, allow staying and not be
                    // a trap.
                    if (!IsAccesibleForFighter(_cell.hexCoord, _who.IsPlayer) || !_cell.CanStay)
                    {
                        continue;
                    }

                    if (_cell.IsATrap())
                    {
                        continue;
                    }

                    int _distance =
                        HexCoord.Distance(_result, _squareOne);

                    // Strict comparison keeps the first of several cells at the same distance from
                    // the start.
                    if (_distance >= _shortestDistance)
                        continue;

                    _foundCell = true;
                    _shortestDistance = _distance;
                    _squareTwo = _result;
                }

                if (!_foundCell)
                    _results = null;
            }
        }

        HexPathNode[] _path;

        AbstractFighter[] enemies;
        AbstractFighter[] friends = CombatManager.Instance.GetFighters(_isPlayer, _who, false, includeBanners);

        enemies = CombatManager.Instance.GetFighters(!_isPlayer, null, false, includeBanners);
        // Positions are cached before either array is nulled, so the location arrays are still
        // filled when friends or enemies are ignored.
        CacheFighterLocations(friends, enemies);
        if (_ignoreEnemies)
            enemies = null;

        if (_ignoreFriends)
        {
            friends = null;
        }

        // 99 is passed as the range limit; limitPathToCandidatePoints is passed on to the path
        // search.
        if (HexKit.PathWithoutCallback(out _path, _squareOne, _squareTwo, this, _isPlayer, _costOfMovingInEnemyArea, _who, friends, enemies, 99, UNIFORM_ON_ENTRY, limitPathToCandidatePoints))
        {
            FillCurrentPointList(_path);
        }
        else
        {
            // A failed search empties the shared buffer so no stale path remains.
            currentListOfPoints.Clear();
            return null;
        }

        if (_color != Color.clear)
        {
            // The start cell is colored too, since the colored loop below covers only the path
            // nodes.
            GetCell(_squareOne).Color = _color;

            foreach (HexPathNode _pathNode in currentListOfPoints)
                GetCell(_pathNode).Color = _color;
        }

        return currentListOfPoints.ToArray();
    }

    /// <summary>
    /// Overload that fetches friends and enemies itself and caches their positions before
    /// delegating, so the index pairing holds for that call.
    /// </summary>
    public uint GetCellCost(bool _forceAccessible, bool _isPlayer, int _costOfMovingInEnemyArea, HexPathNode _pathNode, HexCoord _target, AbstractFighter _who, int _maxRange = 99)
    {
        AbstractFighter[] _friends = CombatManager.Instance.GetFighters(_who.IsPlayer, _who, false, false);
        AbstractFighter[] _enemies = CombatManager.Instance.GetFighters(!_who.IsPlayer);

        CacheFighterLocations(_friends, _enemies);

        return GetCellCost(_forceAccessible, _isPlayer, _costOfMovingInEnemyArea, _pathNode, _target, _who, _friends, _enemies, _maxRange);
    }

    /// <summary>
    /// Returns the cost of stepping from _pathNode onto _target: 0 whenever the target is rejected,
    /// otherwise 1 or _costOfMovingInEnemyArea. The checks run in order: outside the grid, trap the
    /// fighter does not dodge, a cell that disallows staying, forced access, friend or enemy
    /// standing there, candidate points, then the range cap.
    /// </summary>
    public uint GetCellCost(bool _forceAccessible, bool _isPlayer, int _costOfMovingInEnemyArea, HexPathNode _pathNode, HexCoord _target, AbstractFighter _who, AbstractFighter[] _friends, AbstractFighter[] _enemies, int _maxRange = 99, bool limitPathToCandidatePoints = false)
    {
        uint _cost = 1;
        bool _isGoingToWalkThroughEnemyCell = false;

        if (!IsInsideGrid(_target))
            return 0;

        GFFGridCell _cell = GetCell(_target);

        //if trap
        if (_cell.IsATrap() && !_who.DodgeTrap)
        {
            return 0;
        }

        if (!_cell.CanStay)
            return 0;

        // Forced access returns 1 before any fighter checks, so occupied cells and enemy adjacency
        // are not considered.
        if (_forceAccessible)
            return 1;

        if (_friends != null)
        {
            for (int i = 0; i < _friends.Length; i++)
            {
                AbstractFighter _friend = _friends[i];

                if (_friend.IsBanner) //friend is a banner and cant be attacked
                    continue; //ignore

                // Reads the cached location at the same index as the friend, which assumes
                // playerFighterLocations was built from this very array.
                HexCoord _friendCell = playerFighterLocations[i];

                if (_friendCell.q == _target.q && _friendCell.r == _target.r)
                    return 0;
            }
        }

        if (_enemies != null)
        {
            for (int i = 0; i < _enemies.Length; i++)
            {
                AbstractFighter _enemy = _enemies[i];

                IEnumerable<HexCoord> _neighbours = _enemy.GetNeighbours();

                foreach (HexCoord _neighbour in _neighbours)
                {
                    // The extra cost applies when the node being left is next to an enemy that
                    // does not skip its turn; the inner break only stops scanning that enemy's
                    // neighbours.
                    if (_pathNode.Location == _neighbour && !_enemy.SkipMyTurn())
                    {
                        _isGoingToWalkThroughEnemyCell = true;

                        break;
                    }
                }

                HexCoord _enemyCell = enemyFighterLocations[i];

                if (_enemyCell.q == _target.q && _enemyCell.r == _target.r)
                    return 0;
            }
        }

        var candidateTargetPoints = _who.MyAI.SelectTargetCandidatePoints;
        // When asked to and the AI has candidates, any target not among
        // SelectTargetCandidatePoints costs 0.
        if (limitPathToCandidatePoints && candidateTargetPoints != null)
        {
            var pathNodesContainsTargetPoint = false;
            foreach (var targetPoint in candidateTargetPoints)
            {
                if (targetPoint.Location == _target)
                {
                    pathNodesContainsTargetPoint = true;
                    break;
                }
            }

            if (!pathNodesContainsTargetPoint)
                return 0;
        }

        // Example: with _costOfMovingInEnemyArea 3, a step out of a cell next to an active enemy
        // costs 3, any other step costs 1.
        _cost = (uint)(_isGoingToWalkThroughEnemyCell ? _costOfMovingInEnemyArea : 1);

        // Example: a node with PathCost 4, a step cost of 3 and _maxRange 6 gives 7 > 6, so the
        // step costs 0.
        if (PERMISSIVE && _pathNode.PathCost + _cost > _maxRange)
        {
            _cost = 0;
        }

        return _cost;
    }

    /// <summary>
    /// Attack reach uses a flat cost: 1 for any point inside the grid, 0 outside.
    /// </summary>
    public uint GetCellCostForAttack(bool _isPlayer, HexPathNode _pathNode, HexCoord _target)
    {
        if (!IsInsideGrid(_target))
            return 0;

        return 1;
    }

    public AbstractFighter[] InAttackRange(AbstractFighter _origin, int _range, bool _isPlayer, bool includeBanners = false)
    {
        return InAttackRange(_origin.GetPoint(), _range, _isPlayer, includeBanners, _origin);
    }

    /// <summary>
    /// Collects living fighters of the side opposite _isPlayer whose hex distance from _origin is
    /// at most _range, optionally including banners and leaving out ignoreFighter.
    /// </summary>
    public AbstractFighter[] InAttackRange(HexCoord _origin, int _range, bool _isPlayer, bool includeBanners = false, AbstractFighter ignoreFighter = null)
    {
        List<AbstractFighter> _fightersInRange = new List<AbstractFighter>();

        AbstractFighter[] _fighters = CombatManager.Instance.GetFighters(!_isPlayer, null, false, includeBanners);

        for (int i = 0; i < _fighters.Length; i++)
        {
            var _fighter = _fighters[i];

            if (_fighter.IsDead()) continue;

            // Don't include the attacker itself in the attack range
            if (ignoreFighter != null && ignoreFighter == _fighter)
            {
                continue;
            }

            if (HexCoord.Distance(_origin, _fighter.GetPoint()) <= _range)
            {
                _fightersInRange.Add(_fighter);
            }
        }

        return _fightersInRange.ToArray();
    }

    /// <summary>
    /// Compares hex distance between the two fighters against _range inclusively; _isPlayer plays
    /// no part.
    /// </summary>
    public bool CheapInAttackRange(AbstractFighter _origin, AbstractFighter _target, int _range, bool _isPlayer)
    {
        int _distance = HexCoord.Distance(_origin.GetPoint(), _target.GetPoint());

        return _distance <= _range;
    }

    public AbstractFighter GetNearestEnemy(AbstractFighter _from, AbstractFighter[] _enemies = null)
    {
        // When no list is given, the side opposite _from is searched.
        AbstractFighter[] _enemiesInRange = _enemies != null ? _enemies : CombatManager.Instance.GetFighters(!_from.IsPlayer);
        HexCoord _startPoint = _from.GetPoint();

        return GetNearestFighter(_startPoint, _enemiesInRange);
    }

    /// <summary>
    /// Returns null for a null or empty list; null entries are skipped and on equal distances the
    /// earlier fighter is kept, since the comparison is strict.
    /// </summary>
    public AbstractFighter GetNearestFighter(HexCoord _from, AbstractFighter[] _enemies)
    {
        int _minDistance = int.MaxValue;
        AbstractFighter _nearestEnemy = null;

        if (_enemies == null) return null;

        for (int i = 0; i < _enemies.Length; i++)
        {
            if (_enemies[i] == null)
                continue;

            HexCoord _to = _enemies[i].GetPoint();

            int _distance = HexCoord.Distance(_from, _to);

            if (_distance < _minDistance)
            {
                _minDistance = _distance;
                _nearestEnemy = _enemies[i];
            }
        }

        return _nearestEnemy;
    }

    /// <summary>
    /// Picks a one-step hex direction, then walks from _startPoint along it for up to _length cells
    /// through GetValidTargetPointInStraightLine.
    /// </summary>
    public HexCoord GetValidTargetPointInStraightOrPerpendicularLine(HexCoord _who, AbstractFighter _attacker, HexCoord _startPoint, int _length, float degrees = 0f)
    {
        float angle = 1;
        HexCoord dest;

        Vector3 dir = _who.Position3D() - _attacker.transform.position;

        if (Math.Abs(degrees) > 0)
        {
            // With a nonzero offset, AngleDir tells which side of the attacker's forward the
            // target lies on, and the offset is applied toward that side.
            angle = AngleDir(_attacker.transform.forward, dir.normalized, Vector3.up);

            // When the target lies straight ahead or behind, the side is chosen at random.
            if (Math.Abs(angle) < float.Epsilon)
                angle = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;

            dest = GetHexForwardPoint(_attacker.transform, _who, (degrees * angle), 1f);
        }
        else
        {
            // Without an offset, the direction comes from the signed angle between the
            // attacker-to-target vector and world forward.
            float signedAngle = Vector3.SignedAngle(dir, Vector3.forward, Vector3.down);

            dest = GetHexForwardPoint(signedAngle, _who, 0f, 1f);
        }

        // dest is one step from _who, so the difference is a single unit hex direction.
        HexCoord lineDirection = dest - _who;
        HexCoord _point = GetValidTargetPointInStraightLine(_startPoint, _length, lineDirection);

        return _point;
    }

    /// <summary>
    /// Returns the farthest point reachable along the line before leaving the grid or reaching an
    /// inaccessible cell, stopping on a cell that disallows staying; returns _startPoint when even
    /// the first step is blocked.
    /// </summary>
    private HexCoord GetValidTargetPointInStraightLine(HexCoord _startPoint, int _length, HexCoord lineDirection)
    {
        List<HexCoord> _squaresInLineDirection = new List<HexCoord>();
        int _multiplier;

        for (_multiplier = 1; _multiplier <= _length; _multiplier++)
        {
            HexCoord _lineDirectionResult;
            HexCoord _vectorResult;

            _lineDirectionResult = new HexCoord(lineDirection.q, lineDirection.r);
            // Example: a direction (1, 0) and _length 3 gives start + (1,0), start + (2,0), start
            // + (3,0).
            _vectorResult = _lineDirectionResult.Scale(_multiplier);

            _squaresInLineDirection.Add(_startPoint + _vectorResult);
        }

        List<HexCoord> _validSquareCoordinates = new List<HexCoord>();

        for (int i = 0; i < _squaresInLineDirection.Count; i++)
        {
            // Only the unbroken prefix inside the grid is kept; points beyond the first outside
            // one are dropped.
            if (IsInsideGrid(_squaresInLineDirection[i]))
            {
                _validSquareCoordinates.Add(_squaresInLineDirection[i]);
            }
            else
            {
                break;
            }
        }

        HexCoord _pointToAttack = _startPoint;

        for (int i = 0; i < _validSquareCoordinates.Count; i++)
        {
            GFFGridCell _cell;

            _cell = GetCell(_validSquareCoordinates[i]);

            if (!_cell.IsAccessible())
            {
                break;
            }

            _pointToAttack = _validSquareCoordinates[i];

            // A cell that disallows staying is taken as the end point, but the line goes no
            // further.
            if (!_cell.CanStay) break;
        }

        return _pointToAttack;
    }

    /// <summary>
    /// Returns +1 or -1 by which side of fwd targetDir lies around the up axis, and 0 when they are
    /// parallel.
    /// </summary>
    float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
        {
            return 1.0f;
        }
        else if (dir < 0.0)
        {
            return -1.0f;
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// With radius 0, collects the fighter and living banner on the single attacked cell; otherwise
    /// collects them from a cone that starts at the attacked point and reaches _distance - 1 hexes
    /// beyond it, painting each cone cell red.
    /// </summary>
    public AbstractFighter[] GetEnemiesInAttackArea(int _radius, int _distance, HexCoord _pointToAttack, AbstractFighter _attacker)
    {
        List<AbstractFighter> targetedEnemies = new List<AbstractFighter>();

        if (_radius == 0)
        {
            //Targetfighter
            GFFGridCell _cell;

            _cell = GetCell(_pointToAttack);

            AbstractFighter _target = null;
            AbstractFighter _targetBanner;

            _targetBanner = _cell.GetFighterAndTargetBannerIfAny(!_attacker.IsPlayer, out _target);

            if (_targetBanner != null && !_targetBanner.IsDead())
            {
                targetedEnemies.Add(_targetBanner);
            }

            if (_target != null)
            {
                targetedEnemies.Add(_target);
            }
        }
        else
        {
            // The axial length of the attacker-to-target vector is how far the cone starts from
            // the attacker.
            var dir = _pointToAttack - _attacker.GetPoint();
            int distance = dir.AxialLength();    //axial length

            // Example: a target 2 hexes away with _distance 3 gives a maxLength of 4, covering
            // hexes at ranges 2 to 4.
            int maxLength = _distance + (distance-1);

            float angle = SEXTANT_ANGLE;
            // Directions with positive axial skew use half the sextant, 30 degrees per radius unit
            // instead of 60.
            angle = dir.AxialSkew() <= 0 ? (SEXTANT_ANGLE) : (SEXTANT_ANGLE) / 2;

            int maxAngle = _radius * (int)angle;

            // CheckAngle filters the radiated hexes, so only cells inside the grid and within
            // maxAngle of the aim direction are returned.
            var allHits = HexKit.Radiate(_attacker.GetPoint(), maxLength, hit => CheckAngle(hit, maxAngle, _attacker.GetPoint(), _pointToAttack, dir));

            foreach (var hit in allHits)
            {
                int range = HexCoord.Distance(hit.Location, _attacker.GetPoint());

                // Hexes nearer than the attacked point are skipped, so the cone begins at the
                // target's distance.
                if (range < distance)
                    continue;

                // Mark as red the cell being attacked
                GFFGridCell _cell;

                _cell = GetCell(hit.Location);
                _cell.Color = Color.red;

                AbstractFighter _target = null;
                AbstractFighter _targetBanner;

                _targetBanner = _cell.GetFighterAndTargetBannerIfAny(!_attacker.IsPlayer, out _target);

                if (_targetBanner != null && !_targetBanner.IsDead())
                {
                    targetedEnemies.Add(_targetBanner);
                }

                if (_target != null)
                {
                    targetedEnemies.Add(_target);
                }
            }
        }

        return targetedEnemies.ToArray();
    }

    /// <summary>
    /// Returns null to exclude a hex and 1 to keep it; the angle between the hex and the reference
    /// direction is measured after converting both from axial to XY vectors.
    /// </summary>
    private int? CheckAngle(HexRayHit hex, int _maxAngle, HexCoord _origin, HexCoord _enemy, HexCoord _referenceDir)
    {
        // First, check if the hex is inside the grid (it might be an invalid inset)
        if (!IsInsideGrid(hex.Location))
            return null;

        HexCoord hitDir = (hex.Location - _origin);
        // Convert the direction vectors to 2d vectors
        Vector2 v2 = HexCoord.VectorQRtoXY(new Vector2(_referenceDir.q, _referenceDir.r));
        Vector2 hitToChosenTargeter = HexCoord.VectorQRtoXY(new Vector2(hitDir.q, hitDir.r));
        // Check the angle between the hit and the reference direction
        int angle = Mathf.FloorToInt(Vector2.Angle(v2, hitToChosenTargeter));
        // Only continue if it's not over the angle limit
        bool _overAngle = angle > _maxAngle;

        if (_overAngle)
            return null;

        // Return an int -- anything non-null will do
        return 1;
    }

    public void Snap(Transform _target)
    {
        // Moves the transform to the position of the hex that contains it.
        _target.position = HexCoord.AtPosition(_target.position).Position3D();
    }

    public HexCoord GetPoint(Transform _source)
    {
        return GetPoint(_source.position);
    }

    public HexCoord GetPoint(Vector3 _position)
    {
        return HexCoord.AtPosition(_position);
    }

    public Vector3 GetPosition(HexCoord _source)
    {
        return _source.Position3D();
    }

    public GFFGridCell GetCell(Transform _source)
    {
        return Cells[GetPoint(_source)];
    }

    public GFFGridCell GetCell(HexPathNode _source)
    {
        return Cells[_source.Location];
    }

    /// <summary>
    /// Once set up, the point is turned straight into array indices with no range check, so it must
    /// lie within the grid's bounding box; IsInsideGrid checks that.
    /// </summary>
    public GFFGridCell GetCell(HexCoord _point)
    {
        if (m_isSetup)
        {
            int x = _point.q + m_xOffset;
            int y = _point.r + m_yOffset;

            return m_lookupArray[x, y];
        }

        // Before setup, a missing point returns null instead of throwing.
        if (Cells.ContainsKey(_point))
        {
            return Cells[_point];
        }

        return null;
    }

    /// <summary>
    /// Turns a yaw angle plus offset into one of six axial unit directions, one per 60-degree
    /// bucket. Example: 75 degrees falls in bucket 1 and returns (1, 0).
    /// </summary>
    public static Vector2 GetHexForwardDirection(float _YEulerAngles, float _angleOffset = 0f)
    {
        int _hexDirectionsCount = 60;
        float _yEulerAngles = _YEulerAngles;

        _yEulerAngles += _angleOffset;

        //0 - 360
        if (_yEulerAngles > 360f)
            _yEulerAngles -= 360f; //if angle is above 360 degrees then subtract 360
        else if (_yEulerAngles < 0f)
            _yEulerAngles += 360f; //if angle is below 0 degrees then add 360

        Vector2 _resultDir = Vector2.zero;

        // Yeah this could be simlified but again its easy to read this way
        int loop = 0;
        // An angle of exactly 360 or still outside 0 to 360 matches no bucket, the loop ends at 6
        // and the zero vector is returned.
        for (; loop < 6; loop++)
        {
            if (_yEulerAngles >= loop * _hexDirectionsCount && _yEulerAngles < (loop + 1) * _hexDirectionsCount)
            {
                break;
            }
        }

        switch (loop)
        {
            case 0:
                _resultDir = new Vector2(0, 1);
                break;
            case 1:
                _resultDir = new Vector2(1, 0);
                break;
            case 2:
                _resultDir = new Vector2(1, -1);
                break;
            case 3:
                _resultDir = new Vector2(0, -1);
                break;
            case 4:
                _resultDir = new Vector2(-1, 0);
                break;
            case 5:
                _resultDir = new Vector2(-1, 1);
                break;
            default:
                break;
        }

        return _resultDir;
    }

    /// <summary>
    /// Uses the transform's local yaw as the heading.
    /// </summary>
    public static HexCoord GetHexForwardPoint(Transform _source, HexCoord _originalPoint, float _angleOffset = 0f, float _scale = 1f)
    {
        return GetHexForwardPoint(_source.localEulerAngles.y, _originalPoint, _angleOffset, _scale);
    }

    public static HexCoord GetHexForwardPoint(float _yEulerAngles, HexCoord _originalPoint, float _angleOffset = 0f, float _scale = 1f)
    {
        // The Y Angle and End Result We want
        Vector2 _resultDir;

        // When passing in the y angle, we store the result.
        _resultDir = GetHexForwardDirection(_yEulerAngles, _angleOffset);

        // The direction components are whole numbers, so the cast keeps them exactly.
        HexCoord _forward = new HexCoord((int)_resultDir.x, (int)_resultDir.y);

        // Forward Point detected based on the angle.
        _forward = _forward.Scale(_scale);

        // Get the direction in the detired position forward
        return _originalPoint + _forward;
    }

    public void ClearColor()
    {
        // Nothing is reset while the grid is hidden.
        if (!showGrid) return;

        foreach (GFFGridCell _cell in Cells.Values)
        {
            _cell.Color = defaultColor;
            _cell.cellText.text = string.Empty;
        }
    }

    public float GetMaxDistance()
    {
        // Example: width 10 and height 8 give 5 + 4 - 2 = 7.
        return Mathf.Ceil(width / 2f) + Mathf.Ceil(height / 2f) - 2;
    }

    public HexCoord GetMouseGridPoint()
    {
        RaycastHit _hit;

        // (999, 999) is returned when there is no camera or the ray hits nothing; mouseHex keeps
        // its last hit in those cases.
        if (ScreenResolutionChanger.RtCamera == null)
        {
            return new HexCoord(999, 999);
        }

        // The ray is limited to 99 units and to objects on clickLayer.
        if (Physics.Raycast(ScreenResolutionChanger.RtCamera.ScreenPointToRay(Input.mousePosition), out _hit, 99f, clickLayer))
        {
            mouseHex = HexCoord.AtPosition(_hit.point);
        }
        else
            return new HexCoord(999, 999);

        return mouseHex;
    }

    public delegate void CellClickedHandler(HexCoord _clickPoint);
    public delegate void EnemyCellClickedHandler(HexCoord _clickPoint);

    /// <summary>
    /// Replaces the buffer's contents with the sequence, creating the list first if it was set to
    /// null.
    /// </summary>
    private void FillCurrentPointList(IEnumerable<HexPathNode> _enumerable)
    {
        if (currentListOfPoints == null)
            currentListOfPoints = new List<HexPathNode>();
        else currentListOfPoints.Clear();

        currentListOfPoints.AddRange(_enumerable);

        _enumerable = null;
    }

    /// <summary>
    /// Scans the whole sequence with no early exit and returns true if any point matches.
    /// </summary>
    private bool Contains(IEnumerable<HexCoord> _bunchOfPoints, HexCoord _point)
    {
        bool _foundQandR = false;

        foreach (HexCoord point in _bunchOfPoints)
        {
            if (point == _point)
                _foundQandR = true;
        }

        return _foundQandR;
    }

    private bool Contains(IEnumerable<HexPathNode> _bunchOfPoints, HexCoord _point)
    {
        bool _foundQandR = false;

        foreach (HexPathNode point in _bunchOfPoints)
        {
            if (point.Location == _point)
                _foundQandR = true;
        }

        return _foundQandR;
    }

    /// <summary>
    /// Builds both location arrays parallel to their inputs, with default for null entries; a null
    /// input yields a one-element array holding default.
    /// </summary>
    private void CacheFighterLocations(AbstractFighter[] _playerFighters, AbstractFighter[] _enemyFighters)
    {
        if (_playerFighters != null)
        {
            playerFighterLocations = new HexCoord[_playerFighters.Length];

            for (int i = 0; i < _playerFighters.Length; i++)
            {
                var f = _playerFighters[i];

                if (f != null)
                    playerFighterLocations[i] = f.GetPoint();
                else
                    playerFighterLocations[i] = default;
            }
        }
        else
        {
            playerFighterLocations = new HexCoord[1] { default };
        }

        if (_enemyFighters != null)
        {
            enemyFighterLocations = new HexCoord[_enemyFighters.Length];

            for (int i = 0; i < _enemyFighters.Length; i++)
            {
                var e = _enemyFighters[i];

                if (e != null)
                    enemyFighterLocations[i] = e.GetPoint();
                else
                    enemyFighterLocations[i] = default;
            }
        }
        else
        {
            enemyFighterLocations = new HexCoord[1] { default };
        }
    }
}
