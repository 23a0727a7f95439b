/*
 * Keeps at most one order per fighter, either to attack a chosen enemy or to go to a hex, in a
 * dictionary keyed by fighter, behind a mode that enables drag, tap, both or neither. A tap goes
 * through RegisterTapOrder, which picks the fighter, then RegisterOrder, which checks whether
 * position orders are allowed, calls AddOrder and counts tap or drag orders while counting is on.
 * AddOrder enforces a per-fighter cooldown, finds the enemy from the target cell, replaces any
 * earlier order and raises static events. Removing an OrderData calls back into RemoveOrder, which
 * drops the entry and raises OrderRemoved.
 */
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

public partial class SoftOrderSystem : MonoBehaviour
{
	public bool allowPositionOrders;
	public bool chooseNearestPlayerFighterOnTap;
	private bool m_increaseCounters;
	private OrderEndMode m_orderEndMode;
	private Dictionary<AbstractFighter, OrderData> m_orders = new Dictionary<AbstractFighter, OrderData>();
	private OrderSystemMode m_orderSystemMode;
	/// <summary>
	/// Seconds that must pass after a fighter's current order before AddOrder accepts another; with
	/// 0.5, an order placed 0.3 s after the last is rejected.
	/// </summary>
	private float m_timeInSecondsBetweenOrdersInSameFighter;

	public enum OrderSystemMode { None, Drag, Tap, DragAndTap }

	/// <summary>When a registered order stops being followed.</summary>
	public enum OrderEndMode { EndOfTurn, NeverEnd, OrderFulfilled, UserControlled }


	/// <summary>
	/// Raised before the fighter's earlier order is removed, while the dictionary still holds it.
	/// </summary>
	public static event System.Action<AbstractFighter, OrderData> RegisterNewOrder;
	public static event System.Action<AbstractFighter, OrderData> NewOrderRegistered;
	/// <summary>
	/// The bool is true when the order was dropped because a new one replaced it.
	/// </summary>
	public static event System.Action<OrderData, bool> OrderRemoved;

	private void OnDestroy()
	{
		// The events are static and outlive this component, so clearing them here detaches every
		// subscriber.
		RegisterNewOrder = null;
		NewOrderRegistered = null;
		OrderRemoved = null;
	}

	////////////////////////////////////////////////////////
	/////////////////////// COUNTERS ///////////////////////
	////////////////////////////////////////////////////////
	public int DragOrders { get; private set; }
	public int TapOrders { get; private set; }
	////////////////////////////////////////////////////////

	public bool IsEnabled( OrderSystemMode mode )
	{
		// DragAndTap enables both kinds of order and None enables nothing, so IsEnabled(None) is
		// false even in None mode.
		return m_orderSystemMode != OrderSystemMode.None && ( m_orderSystemMode == mode || m_orderSystemMode == OrderSystemMode.DragAndTap );
	}

	public void ChangeMode( OrderSystemMode mode )
	{
		m_orderSystemMode = mode;
	}

	public OrderSystemMode GetMode()
	{
		return m_orderSystemMode;
	}

	public bool RegisterTapOrder( OrderTargetType orderType, HexCoord targetLocation )
	{
		if ( m_orderSystemMode != OrderSystemMode.DragAndTap && m_orderSystemMode != OrderSystemMode.Tap )
		{
			return false;
		}
		// Only taps on enemies become orders; tapping a position is rejected here.
		if ( orderType != OrderTargetType.Enemy )
		{
			return false;
		}
		AbstractFighter fighter = null;
		// When the fighter whose step it is belongs to the player, that fighter takes the order,
		// unless it already has one and choosing the nearest fighter is on. If it is not a player
		// fighter and that flag is off, fighter stays null and the tap fails.
		ITurnTarget currentTurnTurget = CombatManager.Instance.TurnsManager.StepTarget;
		if ( currentTurnTurget != null && currentTurnTurget.IsPlayer )
		{
			fighter = (AbstractFighter) currentTurnTurget;
			if ( CombatManager.Instance.SoftOrderSystem.HasOrder( fighter ) && chooseNearestPlayerFighterOnTap )
			{
				fighter = GetClosestPlayerFighter( targetLocation );
			}
		}
		else if ( chooseNearestPlayerFighterOnTap )
		{
			fighter = GetClosestPlayerFighter( targetLocation );
		}
		if ( fighter != null )
		{
			int stepCount = CombatManager.Instance.TurnsManager.StepCount;
			// The order records the current step count.
			return RegisterOrder( orderType, fighter, targetLocation, stepCount, true );
		}
		return false;
	}

	//////////////////////////////////////////////////////////////////////////
	//////////// REGISTER AND MODIFY ORDER ///////////////////////////////////
	/////////// ONLY ONE ORDER CAN BE ASSIGNED PER FIGHTER ///////////////////
	/////////// IF A NEW ORDER IS PLACED BY THE SAME FIGHTER, //////////////
	/////////// THE PREVOUS ONE GETS OVERWRITTEN ///////////////////////////
	////////////////////////////////////////////////////////////////////////
	public bool RegisterOrder( OrderTargetType _orderType, AbstractFighter followOrderFighter, HexCoord _targetLocation, int stepCount, bool tapOrder )
	{
		bool orderAdded = false;
		if ( m_orderSystemMode != OrderSystemMode.None )
		{
			// Position orders are refused outright unless allowPositionOrders is set.
			if ( _orderType == OrderTargetType.Position && !allowPositionOrders )
			{
				return false;
			}
			orderAdded = AddOrder( _orderType, followOrderFighter, null, _targetLocation, stepCount );
			// Counters move only for an accepted order and only after ResetOrderCounters(true).
			if ( orderAdded && m_increaseCounters )
			{
				if ( tapOrder )
				{
					TapOrders++;
				}
				else
				{
					DragOrders++;
				}
			}
		}
		return orderAdded;
	}
	private bool AddOrder( OrderTargetType _orderType, AbstractFighter followOrderFighter, AbstractFighter _enemy, HexCoord _targetLocation, int stepCount )
	{
		OrderData orderData;
		// ClearAll wipes the fighter's order and reports false, so no counter is increased for it.
		if ( _orderType == OrderTargetType.ClearAll )
		{
			RemoveAllOrdersNow( followOrderFighter );
			return false;
		}
		OrderData existingOrder = null;
		if ( HasOrder( followOrderFighter, out existingOrder ) )
		{
			float timeStampInSecondsWhenAdded = Time.time;
			// Time elapsed since the fighter's existing order; a new order comes through only when
			// this is above the cooldown.
			float orderDifference = timeStampInSecondsWhenAdded - existingOrder.TimeStampInSecondsWhenAdded;
			if ( orderDifference <= m_timeInSecondsBetweenOrdersInSameFighter )
			{
				return false;
			}
		}
		orderData = null;
		if ( _orderType == OrderTargetType.Enemy )
		{
			if ( _enemy == null )
			{
				GFFGrid grid = CombatManager.Instance.Grid;
				GFFGridCell enemyCell = grid.GetCell( _targetLocation );
				// The flag is the negation of the ordering fighter's IsPlayer, matching the false
				// passed when GetClosestPlayerFighter looks up an enemy.
				_enemy = enemyCell.GetFighterIfAny( !followOrderFighter.IsPlayer );
			}
			if ( _enemy == null )
			{
				return false;
			}
			// Dead targets are refused, so no order can point at a fighter that is already dead.
			if ( _enemy.IsDead() )
			{
				return false;
			}
			orderData = new OrderData( this, followOrderFighter, _enemy, stepCount );
		}
		else if ( _orderType == OrderTargetType.Position )
		{
			orderData = new OrderData( this, followOrderFighter, _targetLocation, stepCount );
		}
		if ( orderData != null )
		{
			RegisterNewOrder?.Invoke( followOrderFighter, orderData );
			if ( !m_orders.ContainsKey( followOrderFighter ) )
			{
				// A null placeholder lets the indexer assignment below serve both new and existing
				// keys.
				m_orders.Add( followOrderFighter, null );
			}
			else
			{
				// This unhooks the old order's attack listener and calls back into RemoveOrder,
				// which deletes the key and raises OrderRemoved with true; the next line then adds
				// the key again with the new order.
				m_orders[followOrderFighter].RemoveOrder( true );
			}
			m_orders[followOrderFighter] = orderData;
			NewOrderRegistered?.Invoke( followOrderFighter, orderData );
		}
		return true;
	}
	public bool HasOrder( AbstractFighter _fighter, out OrderData _order )
	{
		if ( m_orders.TryGetValue( _fighter, out _order ) )
		{
			return true;
		}
		return false;
	}
	public bool HasOrder( AbstractFighter _fighter )
	{
		return m_orders.ContainsKey( _fighter );
	}
	/// <summary>
	/// Scans every stored order; true if any enemy order targets this fighter.
	/// </summary>
	public bool EnemyHasOrder( AbstractFighter enemy )
	{
		foreach ( KeyValuePair<AbstractFighter, OrderData> item in m_orders )
		{
			if ( item.Value.OrderType != OrderTargetType.Enemy )
			{
				continue;
			}
			if ( item.Value.Enemy == enemy )
			{
				return true;
			}
		}
		return false;
	}
	public OrderData GetOrder( AbstractFighter fighter )
	{
		OrderData order = null;
		m_orders.TryGetValue( fighter, out order );
		return order;
	}

	/// <summary>
	/// Removes whatever entry is stored under the order's fighter, and raises OrderRemoved even if
	/// there was none.
	/// </summary>
	public void RemoveOrder( OrderData _order, bool otherOrderAdded = false )
	{
		if ( m_orders.ContainsKey( _order.Fighter ) )
		{
			m_orders.Remove( _order.Fighter );
		}
		OrderRemoved?.Invoke( _order, otherOrderAdded );
	}
	public void RemoveAllOrders( AbstractFighter _fighter )
	{
		if ( m_orders.ContainsKey( _fighter ) )
		{
			RemoveAllOrdersNow( _fighter );
		}
	}
	public void RemoveAllOrdersNow( AbstractFighter _fighter )
	{
		OrderData order = null;
		if ( m_orders.TryGetValue( _fighter, out order ) )
		{
			RemoveOrder( order );
		}
	}
	public bool PositionOrderEnabled()
	{
		return allowPositionOrders;
	}
	public OrderEndMode GetEndOrderMode()
	{
		return m_orderEndMode;
	}

	/// <summary>
	/// Sets whether later orders are counted and zeroes both counters.
	/// </summary>
	public void ResetOrderCounters( bool increaseCounters )
	{
		m_increaseCounters = increaseCounters;
		TapOrders = 0;
		DragOrders = 0;
	}
	/// <summary>
	/// Hands back the live dictionary, so changes made through it raise no events.
	/// </summary>
	public Dictionary<AbstractFighter, OrderData> GetAllOrders()
	{
		return m_orders;
	}

	public partial class OrderData
	{
		public SoftOrderSystem softOrderSystem;

		public AbstractFighter Fighter { get; private set; }
		public OrderTargetType OrderType { get; private set; }
		public AbstractFighter Enemy { get; private set; }
		public int FulfilledCount { get; private set; }
		public int StepCount { get; private set; }
		/// <summary>
		/// Read by AddOrder to enforce the cooldown between orders for the same fighter.
		/// </summary>
		public float TimeStampInSecondsWhenAdded { get; private set; }
		private HexCoord Location { get; set; }

		public OrderData( SoftOrderSystem _softOrderSystem, AbstractFighter _fighter, AbstractFighter _enemy, int _stepCount )
		{
			softOrderSystem = _softOrderSystem;
			Fighter = _fighter;
			OrderType = OrderTargetType.Enemy;
			Enemy = _enemy;
			StepCount = _stepCount;
			TimeStampInSecondsWhenAdded = Time.time;
			// Detached again in RemoveOrder.
			Fighter.OnPreAttack += FighterOnAttack;
		}

		public OrderData( SoftOrderSystem _softOrderSystem, AbstractFighter _fighter, HexCoord _location, int _stepCount )
		{
			softOrderSystem = _softOrderSystem;
			Fighter = _fighter;
			OrderType = OrderTargetType.Position;
			Location = _location;
			StepCount = _stepCount;
			TimeStampInSecondsWhenAdded = Time.time;
		}

		/// <summary>
		/// Only enemy orders hook the fighter's pre-attack event, so only they unhook it before the
		/// system removes the entry.
		/// </summary>
		public void RemoveOrder( bool orderOrderAdded = false )
		{
			if ( OrderType == OrderTargetType.Enemy )
			{
				Fighter.OnPreAttack -= FighterOnAttack;
				softOrderSystem.RemoveOrder( this, orderOrderAdded );
			}
			else if ( OrderType == OrderTargetType.Position )
			{
				softOrderSystem.RemoveOrder( this, orderOrderAdded );
			}
		}
		/// <summary>
		/// Enemy orders follow the enemy's current point; any other type yields HexCoord.origin.
		/// </summary>
		public HexCoord GetLocation()
		{
			HexCoord hc = HexCoord.origin;
			if ( OrderType == OrderTargetType.Enemy )
			{
				hc = Enemy.GetPoint();
			}
			else if ( OrderType == OrderTargetType.Position )
			{
				hc = Location;
			}
			return hc;
		}
		/// <summary>
		/// Drops the order when either the target or the ordered fighter is the one passed in.
		/// </summary>
		private void EnemyKilled( AbstractFighter _fighter )
		{
			if ( _fighter == Enemy )
			{
				RemoveOrder( false );
			}
			else if ( _fighter == Fighter )
			{
				RemoveOrder( false );
			}
		}

		/// <summary>
		/// Counts attacks exchanged in either direction between the ordered fighter and its target,
		/// leaving out wall, cliff, trap, damage-condition and skill attacks. The result always
		/// passes through unchanged.
		/// </summary>
		private AbstractFighter.AttackResult FighterOnAttack( AbstractFighter.AttackResult attackResult )
		{
			if ( attackResult.attackType == AttackTypes.WALL || attackResult.attackType == AttackTypes.CLIFF )
			{
				return attackResult;
			}
			if ( OrderType == OrderTargetType.Enemy )
			{
				if ( attackResult.attackType == AttackTypes.TRAP )
				{
					return attackResult;
				}
				if ( attackResult.attackType == AttackTypes.DAMAGE_CONDITION || attackResult.attackType == AttackTypes.SKILL )
				{
					return attackResult;
				}
				if ( ( attackResult.attacker == Fighter && attackResult.target == Enemy ) ||
					( attackResult.attacker == Enemy && attackResult.target == Fighter ) )
				{
					FulfilledCount++;
				}
			}
			return attackResult;
		}
	}
	/// <summary>
	/// Picks the player fighter nearest to the tapped enemy, skipping those whose order already
	/// targets it. With three fighters, two of them already ordered on this enemy, the third is
	/// chosen even if it is farthest. If all three are, one call without skipping picks the nearest
	/// overall.
	/// </summary>
	private AbstractFighter GetClosestPlayerFighter( HexCoord enemyLocation, bool skipFighterWithOrders = true )
	{
		GFFGrid grid = CombatManager.Instance.Grid;
		GFFGridCell enemyCell = grid.GetCell( enemyLocation );
		AbstractFighter enemy = enemyCell.GetFighterIfAny( false );
		bool hasOtherOrder = EnemyHasOrder( enemy );
		AbstractFighter closestFighter = null;
		// Starts at int.MaxValue so that any real distance replaces it.
		float minDistanceSqr = int.MaxValue;
		// Distance is measured in world space, from the hex's 3D position to each fighter's
		// transform.
		Vector3 enemyPosition = enemyLocation.Position3D();
		AbstractFighter[] fighters = CombatManager.Instance.GetFighters( true );
		int orderCount = 0;
		for ( int i = 0; i < fighters.Length; i++ )
		{
			AbstractFighter currentFighter = fighters[i];
			OrderData currentOrder = GetOrder( currentFighter );
			if ( skipFighterWithOrders && currentOrder != null && currentOrder.OrderType == OrderTargetType.Enemy && currentOrder.Enemy == enemy )
			{
				orderCount++;
				continue;
			}
			Vector3 fighterPosition = currentFighter.transform.position;
			float sqrMagnitude = Vector3.SqrMagnitude( enemyPosition - fighterPosition );
			if ( sqrMagnitude < minDistanceSqr )
			{
				closestFighter = currentFighter;
				minDistanceSqr = sqrMagnitude;
			}
		}
		// With no fighters, orderCount and Length are both 0, so the second call runs too and
		// returns null.
		if ( orderCount == fighters.Length && skipFighterWithOrders )
		{
			closestFighter = GetClosestPlayerFighter( enemyLocation, false );
		}
		return closestFighter;
	}
}
