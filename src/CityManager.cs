/*
 * Declares the event signatures and read-only state that this Unity MonoBehaviour exposes to other
 * code; because every setter is private and events can only be raised by their class, only this
 * class assigns the state or fires the events.
 */
using UnityEngine;

public partial class CityManager : MonoBehaviour
{
	/// <summary>
	/// Handlers receive the xp gained, the level, a float progress value, whether a new level was
	/// reached and the source Transform.
	/// </summary>
	public delegate void AddedXpHandler(int _xp, int _level, float _progress, bool _newLevel, Transform _source);
    public delegate void DivisionChangeHandler(int _oldDivision, int _newDivision);
    public delegate void BuildingHandler(Building _building);
    /// <summary>
    /// The bool tells handlers whether the unselect leads into moving the building.
    /// </summary>
    public delegate void UnselectHandler(Building _building, bool _toMoving);
    public delegate void GladiatorHandler(CityFighter _gladiator);
    public delegate void GladiatorRemovedHandler(FighterData _fighter);
    public delegate void SelectedObstacleHandler(CityObstacle _obstacle);
    public delegate void Initialized();

    public event AddedXpHandler OnAddXp;

    public event DivisionChangeHandler OnDivisionChange;

    public event BuildingHandler OnSelectedBuilding;

    public event UnselectHandler OnUnselectedBuilding;

    public event BuildingHandler OnBuildingLevelUp;
    
    public event GladiatorHandler OnGladiatorHired;

    public event GladiatorRemovedHandler OnGladiatorSold;

    public event SelectedObstacleHandler OnSelectedObstacle;

    public event SelectedObstacleHandler OnUnselectedObstacle;

    public event Initialized OnEndedInitialization;
    
    /// <summary>
    /// Static, so every caller shares one reference.
    /// </summary>
    public static CityManager Instance { get; private set; }
    
    public FSM Fsm { get; private set; }

    public bool IsInitialized { get; private set; }

    public GFFGridManager GridManager { get; private set; }

    /// <summary>
    /// Read-only pass-through to the captureInstance field.
    /// </summary>
    public ClanBannerCapture BannerCapture => captureInstance;

    public bool IsSetup => isSetup;
}
