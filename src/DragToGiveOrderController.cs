/*
 * Lets the player press on a grid hex, drag away, and release over a target to give an order to
 * the fighter on the starting hex. CheckDragFromFighter is polled with mouse input and returns
 * true once a press that began inside the grid has moved more than 6% of the screen width and a
 * fighter stands on the start cell. StartDraggingToGiveOrder passes that fighter through a shared
 * Hashtable into the FSM's drag state. Each frame, the drag state classifies the hex under the
 * pointer, moves a marker and line, and tints reachable enemies. On release it registers or clears
 * orders and returns to idle, and the static Dragging and DragDone flags report progress to other
 * code.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using Settworks.Hexagons;

/// <summary> Controller in charge of all firgher orders stuff</summary>
public partial class DragToGiveOrderController : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, so it is null before Awake runs.
    /// </summary>
    public FSM Fsm { get; private set; }

    /// <summary>
    /// Reused for every drag; its "Fighter" key must match DragToGiveOrderState.FIGHTER_PARAM,
    /// which Enter reads.
    /// </summary>
    public Hashtable dragToGiveOrderStateParams = new Hashtable();
    /// <summary>
    /// Found in Awake; the drag state also reaches it through myOwner for grid raycasts and fighter
    /// markers.
    /// </summary>
    private NewCombatHud m_combatHud;
    /// <summary>
    /// Screen-space pointer position at the press, the baseline for the drag-distance threshold.
    /// </summary>
    private Vector3 m_dragStartScreenPosition;
    /// <summary>
    /// True only while the current press started on a raycast hit inside the grid; cleared on
    /// release and on any frame without the button.
    /// </summary>
    public bool validDragStartPosition;

    /// <summary> Set of Idle state, does nothing </summary>
    [Serializable]
    public class IdleState : FSM.FSMState
    {
        /// <summary> Constructor. Nothing special here </summary>
        public IdleState() : base() { }
    }

    /// <summary>
    /// Controller to handle dragging
    /// </summary>
    [Serializable]
    public partial class DragToGiveOrderState : FSM.FSMState
    {
        /// <summary>
        /// Must equal the literal key written by StartDraggingToGiveOrder.
        /// </summary>
        public static readonly string FIGHTER_PARAM = "Fighter";

        /// <summary>
        /// One flag per fighter in the same order as GetFighters(!fighter.IsPlayer); filled by
        /// GetRechableEnemiesForOrder and cleared on Exit.
        /// </summary>
        public System.Collections.Generic.List<bool> enemiesAtOrderReach = new System.Collections.Generic.List<bool>();
        /// <summary>
        /// Tint for flagged fighters; every other opposing fighter is tinted black.
        /// </summary>
        public Color enemiesAtReachColor;
        public AbstractFighter fighter;
        public FighterOrder fighterOrder;
        public FighterWorldMarker fingerMarker;
        public SkillLineController lineController;
        private AudioClip m_dragStartedSound;
        private DragToGiveOrderController myOwner;
        public OrderTargetType orderTargetType;
        /// <summary>
        /// Reset in Enter, overwritten on each frame the raycast hits the grid, and passed to
        /// RegisterOrder on release.
        /// </summary>
        public HexCoord selectedLocation;

        /// <summary>
        /// Init the state parametters
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Gives the nested state access to the controller's private HUD and idle state.
            myOwner = owner as DragToGiveOrderController;

            // Replaces the prefab reference with a scene instance, so Init must run only once or
            // it would clone the clone; lineController below works the same way.
            fingerMarker = UnityEngine.Object.Instantiate(fingerMarker);
            fingerMarker.name = "Finger Marker";
            fingerMarker.Initialize(myOwner.m_combatHud, FighterWorldMarker.ColorScheme.Neutral, null);

            //Instantiate a new set of lines
            lineController = UnityEngine.Object.Instantiate(lineController);

            // Hidden until a drag enters.
            fingerMarker.gameObject.SetActive(false);
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            fighter = _parameters[FIGHTER_PARAM] as AbstractFighter;

            // Clears any target left over from a previous drag.
            selectedLocation = new HexCoord(-999, -999);

            fingerMarker.gameObject.SetActive(true);
            fingerMarker.Initialize(myOwner.m_combatHud, FighterWorldMarker.ColorScheme.Neutral, null);
            // The line runs from the dragged fighter's HUD marker to the finger marker.
            FighterWorldMarker origin = myOwner.m_combatHud.GetFighterMarker(_parameters[FIGHTER_PARAM] as AbstractFighter);
            lineController.Enable(origin, fingerMarker, 0);
            orderTargetType = OrderTargetType.None;
            fighterOrder = fighter.GetComponent<FighterOrder>();

            DragToGiveOrderController.Dragging = true;

            SoundManager.Instance.Play2DSound(m_dragStartedSound, SoundManager.SoundMangerAudiomixers.GUI);

            // Switches combat time into tactic view for the drag; Exit undoes this with Restore.
            CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW, true);
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);

            // forceOff empties the reach list, so all opposing fighters end up tinted black.
            SetReachableEnemiesColor(true);
            
            fingerMarker.gameObject.SetActive(false);

            lineController.Disable();

            DragToGiveOrderController.Dragging = false;

            // Stays true only until the controller's next LateUpdate.
            DragToGiveOrderController.DragDone = true;

            CombatManager.Instance.CombatTimeController.Restore(true);
        }

        public override void Update()
        {
            base.Update();

            // A fighter dying mid-drag cancels the drag without registering or removing any order.
            if (fighter.IsDead())
            {
                ChangeState(myOwner.m_idleState);
                return;
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 mousePosition = Vector3.zero;

                // When the ray misses the grid, the marker, target type and selectedLocation keep
                // their values from the last hit.
                if (myOwner.m_combatHud.RaycastGrid(out mousePosition))
                {

                    HexCoord mouseLocation = HexCoord.AtPosition(mousePosition);
                    selectedLocation = mouseLocation;
                    orderTargetType = IsNearValidTarget(mouseLocation);
                    //Gets the target; fighter, position or none

                    if (orderTargetType != OrderTargetType.None)
                    {
                        if (orderTargetType == OrderTargetType.Enemy ||
                            orderTargetType == OrderTargetType.Cover)
                        {
                            fingerMarker.UpdatePosition(mouseLocation.Position3D() + Vector3.up* 0.1f);
                        }
                        else if(orderTargetType == OrderTargetType.Position)
                        {
                            fingerMarker.UpdatePosition(mouseLocation.Position3D() + Vector3.up * 0.1f);
                        }
                        
                        // Every valid target currently uses the same height offset and Neutral
                        // scheme.
                        fingerMarker.CanBeSelectedMarker();

                        if (orderTargetType == OrderTargetType.Cover)
                        {
                            fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                        }
                        else if (orderTargetType == OrderTargetType.Position)
                        {
                            fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                        }
                        else
                        {
                            fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                        }
                    }
                    else
                    {
                        orderTargetType = OrderTargetType.None;
                        // With no valid target, the marker follows the raw hit point instead of
                        // snapping to the hex centre.
                        fingerMarker.UpdatePosition(mousePosition + Vector3.up * 0.1f);
                        fingerMarker.DefaultMarker(1);
                        fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Disabled);
                    }

                    // Reach tints are recomputed every frame the pointer is over the grid.
                    SetReachableEnemiesColor(false);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (orderTargetType == OrderTargetType.Position)
                {
                    fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                }
                else if (orderTargetType == OrderTargetType.Enemy)
                {
                    fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                }
                else if (orderTargetType == OrderTargetType.Cover)
                {
                    fingerMarker.SetScheme(FighterWorldMarker.ColorScheme.Neutral);
                }

                // Uses the last target classified while the button was held.
                if (orderTargetType != OrderTargetType.None)
                {
                    //Register the order
                    int steps = CombatManager.Instance.TurnsManager.StepCount;

                    CombatManager.Instance.SoftOrderSystem.RegisterOrder(orderTargetType, fighter, selectedLocation, steps, false);

                    //Return to the idle state
                    ChangeState(myOwner.m_idleState);
                }
                else
                {
                    // Releasing over no valid target clears every order for this fighter.
                    CombatManager.Instance.SoftOrderSystem.RemoveAllOrders(fighter);
                    ChangeState(myOwner.m_idleState);
                }
            }
        }

        /// <summary>
        /// Tints opposing fighters by index. For example, with the list [true, false] and three
        /// opposing fighters, the first gets enemiesAtReachColor, while the second and third (the
        /// third has no entry) get black.
        /// </summary>
        private void SetReachableEnemiesColor(bool forceOff)
        {
            if (!forceOff)
            {
                fighterOrder.GetRechableEnemiesForOrder(ref enemiesAtOrderReach);
            }
            else
            {
                enemiesAtOrderReach.Clear();
            }

            AbstractFighter[] fighters = CombatManager.Instance.GetFighters(!fighter.IsPlayer);

            for (int i = 0; i < fighters.Length; i++)
            {
                // This local shadows the state's fighter field for the rest of the loop.
                AbstractFighter fighter = fighters[i];

                if (i < enemiesAtOrderReach.Count && enemiesAtOrderReach[i])
                {
                    fighter.Fx.TintFighter(enemiesAtReachColor);
                }
                else
                {
                    fighter.Fx.TintFighter(Color.black);
                }

            }
        }

        /// <summary>
        /// Enemy wins over position: an exact hex match with any fighter from GetFighters(false)
        /// gives Enemy. Otherwise the hex gives Position only if position orders are enabled, the
        /// hex is inside the grid, and its cell's CanStay is true. Anything else gives None.
        /// </summary>
        private OrderTargetType IsNearValidTarget(HexCoord _mouseLocation)
        {
            OrderTargetType orderTarget = OrderTargetType.None;

            AbstractFighter[] allFighters = CombatManager.Instance.GetFighters(false);

            //Look for an enemy
            foreach (AbstractFighter otherFighter in allFighters)
            {
                if (otherFighter.GetPoint() == _mouseLocation)
                {
                    orderTarget = OrderTargetType.Enemy;
                }
            }

            //Look for a free position
            if(orderTarget == OrderTargetType.None && CombatManager.Instance.SoftOrderSystem.PositionOrderEnabled())
            {
                GFFGrid grid = CombatManager.Instance.Grid;

                // Checked before GetCell so cells outside the grid are never requested.
                if (grid.IsInsideGrid(_mouseLocation))
                {
                    GFFGridCell cell = grid.GetCell(_mouseLocation);

                    if (cell.CanStay)
                    {
                        orderTarget = OrderTargetType.Position;
                    }
                }
            }

            return orderTarget;
        }
    }

    //Controller States
    private IdleState m_idleState = new IdleState();
    /// <summary>
    /// Both states are built by field initializers and registered with the FSM in Awake.
    /// </summary>
    private DragToGiveOrderState m_dragToGiveOrderState = new DragToGiveOrderState();

    //Other variables

    private HexCoord m_dragStartLocation;

    //Dragging control
    private static bool m_dragging = false;
    /// <summary>
    /// Static, so every instance shares one flag; only the drag state's Enter and Exit change it.
    /// </summary>
    public static bool Dragging
    {
        get { return m_dragging; }
        private set { m_dragging = value; }
    }

    //DragDone control
    public static bool m_dragDone = false;
    /// <summary>
    /// A pulse that is set on Exit and cleared in the next LateUpdate, so readers see it only
    /// between those two points.
    /// </summary>
    public static bool DragDone
    {
        get { return m_dragDone; }
        private set { m_dragDone = value; }
    }

    // Use this for initialization
    void Awake ()
    {
        Fsm = FSM.CreateFSM(this);
        Fsm.AddFSMState(m_idleState, m_dragToGiveOrderState);

        // Takes the first NewCombatHud in the scene; both raycasting and markers depend on it.
        m_combatHud = GameObject.FindObjectOfType<NewCombatHud>();
        
    }

    private void LateUpdate()
    {
        if (DragDone)
            DragDone = false;
    }

    /// <summary>
    /// Stores the fighter under the key Enter reads, then enters the drag state.
    /// </summary>
    public void StartDraggingToGiveOrder(AbstractFighter followOrderFighter)
    {
        dragToGiveOrderStateParams["Fighter"] = followOrderFighter;
        Fsm.ChangeState(m_dragToGiveOrderState, dragToGiveOrderStateParams);
    }

    public void StopDrag()
    {
        // Called during a drag, this runs the drag state's Exit, which restores combat time and
        // raises DragDone without registering an order.
        Fsm.ChangeState(m_idleState);
    }

    /// <summary>
    /// Returns true only on held frames past the threshold with a fighter on the start cell. On the
    /// release frame the out value may still name that fighter, but the method returns false. When
    /// the Drag order mode is disabled, it returns false with a null fighter.
    /// </summary>
    public bool CheckDragFromFighter(out AbstractFighter _fighterInDragOrigin)
    {
        bool isDraggingAFighter = false;

        // A fraction of the screen width, not pixels.
        float minDistPx = 0.06f;

        _fighterInDragOrigin = null;

        if (CombatManager.Instance.SoftOrderSystem.IsEnabled(SoftOrderSystem.OrderSystemMode.Drag) == false)
        {
            //Orders should not be given when order system is disabled
            return false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Vector3.zero;

            if (m_combatHud.RaycastGrid(out mousePos))
            {
                m_dragStartLocation = HexCoord.AtPosition(mousePos);

                if (CombatManager.Instance.Grid.IsInsideGrid(m_dragStartLocation))
                {
                    validDragStartPosition = true;
                    m_dragStartScreenPosition = Input.mousePosition;
                } else
                {
                    //Starting the drag outside the map is a forbidden action
                    validDragStartPosition = false;
                }
            }
            else
            {
                //If not inside the board when pressing the button
                validDragStartPosition = false;
            }
        }
        else if (Input.GetMouseButton(0) && validDragStartPosition)
        {
            isDraggingAFighter = false;

            // Distance is normalised by width. On a 1920-pixel-wide screen, for example, the drag
            // must exceed 0.06 × 1920 = 115.2 pixels.
            float currentDelta = (Input.mousePosition - m_dragStartScreenPosition).magnitude / Screen.width;

            if (currentDelta > minDistPx)
            {
                GFFGrid grid = CombatManager.Instance.Grid;

                GFFGridCell startCell = grid.GetCell(m_dragStartLocation);

                _fighterInDragOrigin = startCell.GetFighterIfAny(true);

                if (_fighterInDragOrigin != null)
                {
                    isDraggingAFighter = true;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && validDragStartPosition)
        {
            // The release branch only reports the start cell's fighter, if any, and then ends the
            // press.
            GFFGrid grid = CombatManager.Instance.Grid;

            GFFGridCell startCell = grid.GetCell(m_dragStartLocation);

            if(startCell != null)
            {
                _fighterInDragOrigin = startCell.GetFighterIfAny(true);
            }

            validDragStartPosition = false;
        }
        else
        {
            // Any other frame ends the press, so the next drag needs a fresh button-down.
            validDragStartPosition = false;
        }

        return isDraggingAFighter;
    }

    
}
