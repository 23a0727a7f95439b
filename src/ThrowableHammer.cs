/*
 * Flies a hammer from its current position to a target point and back, driven frame by frame from
 * Update once Throw has stored the flight parameters. On the outbound leg it samples the hex cells
 * under and beside the hammer and reports fighters found there through the enemy-hit callback. The
 * return leg follows a raised arc while spinning. The position-reached callback fires once at the
 * turn-around point with false and once at the end with true. Both callbacks are invoked without
 * null checks, so Throw must receive non-null delegates.
 */
using UnityEngine;
using GameSparks.Api.Responses;
using Settworks.Hexagons;

public partial class ThrowableHammer : MonoBehaviour
{
	#region --------   SERIALIZABLE VARIABLES --------
	/// <summary>
	/// Fraction of the total flight time spent on the outbound leg, with the rest going to the
	/// return. With the default 0.4 and a timeFlying of 1, the hammer takes 0.4 s out and 0.6 s
	/// back.
	/// </summary>
	[SerializeField] private float totalTimeMultiplierForReturn = 0.4f;
	[SerializeField] private AnimationCurve m_hammerReachTargetCurve;
	[SerializeField] private AnimationCurve m_hammerReturnCurve;
	[SerializeField] private AnimationCurve m_hammerReturnYCurve;
	#endregion
	
	#region --------   PROPERTIES   --------
	#endregion

	#region --------   PRIVATE VARIABLES  --------
	private static readonly Vector3 RETURN_VERTICAL_OFFSET;
	private float m_totalTimeFlying;
	private float m_returnMaxHeight;
	private float m_timeToReachTarget;
	private float m_timeToReturn;
	private float m_timeCounter;
	private GFFGrid m_grid;
	private AbstractFighter m_Executer;
	private HexCoord m_previousCoord;
	private Vector3 m_originPosition;
	private Vector3 m_targetPosition;
	private Transform m_transformToReturn;
	private Vector3 m_positionToReturn;
	private Quaternion m_finalRotation;
	private Quaternion m_originalRotation;
	private PositionReached m_positionReachedCallback;
	private EnemyHit m_enemyHitCallback;
	private bool m_thrown;
	private bool m_returning;
	private bool m_hasFinished;
	private bool m_rotateToIdentity;
	#endregion
	
	#region --------   DELEGATE DECLARATIONS  --------
	public delegate void PositionReached(Vector3 position, bool finalPosition);
	public delegate void EnemyHit(AbstractFighter enemy);
	#endregion
	
	#region --------   EVENTS DECLARATIONS  --------
	#endregion

	static ThrowableHammer()
	{
		RETURN_VERTICAL_OFFSET = new Vector3(0f, 1.5f, 0f);
	}

	public void Throw(AbstractFighter executer, Vector3 position,Transform transformToReturn, Vector3 positionToReturn,Quaternion finalRotation, float timeFlying, float returnMaxHeight, PositionReached positionReachedCallback, EnemyHit enemyHitCallback)
	{
		m_totalTimeFlying = timeFlying;
		m_returnMaxHeight = returnMaxHeight;
		m_timeToReachTarget = m_totalTimeFlying * totalTimeMultiplierForReturn;
		m_timeToReturn = m_totalTimeFlying - m_timeToReachTarget;
		m_grid = CombatManager.Instance.Grid;

		m_Executer = executer;
		// Seeding with the thrower's cell means the first hit check happens only when the hammer
		// leaves that cell.
		m_previousCoord = m_Executer.GetPoint();
		m_originPosition = transform.position;
		m_targetPosition = position;
		m_transformToReturn = transformToReturn;
		m_positionToReturn = positionToReturn;
		m_finalRotation = finalRotation;
		m_positionReachedCallback = positionReachedCallback;
		m_enemyHitCallback = enemyHitCallback;
		m_thrown = true;


	}

	#region --------   PRIVATE METHODS  --------

	private void Update()
	{
		if (!m_thrown)
		{
			return;
		}
		if (m_rotateToIdentity)
		{
			// Runs even after the flight has finished. Once RotateToIdentity has been called, it
			// turns the local rotation toward identity at 600 degrees per second.
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.identity, Time.deltaTime * 600);
		}
		if (m_hasFinished)
		{
			return;
		}
		float tDelta = Time.deltaTime;
		m_timeCounter += tDelta;
		float lerpValue = 0f;
		if (m_thrown && !m_returning)
		{
			lerpValue = m_timeToReachTarget;
		}
		else if (m_thrown)
		{
			lerpValue = m_timeToReturn;
		}


		HexCoord currentCoord;
		// Normalised progress through the current leg. It can overshoot 1 on the last frame, and
		// that is what ends the leg below.
		float t = m_timeCounter / lerpValue;
		float hammerReachTargetEvaluated =  m_hammerReachTargetCurve.Evaluate(t);
		float hammerReturnEvaluated = m_hammerReturnCurve.Evaluate(t);
		float curveT = (!m_returning) ? hammerReachTargetEvaluated : hammerReturnEvaluated;
		Vector3 position = Vector3.Lerp(m_originPosition, m_targetPosition, curveT);
		if (m_returning)
		{
			// Height is added only on the way back, so the return traces an arc scaled by
			// returnMaxHeight on top of the straight lerp.
			float hammerReturnCurveValue = m_returnMaxHeight * m_hammerReturnYCurve.Evaluate(t);
			position.y += hammerReturnCurveValue;
		}
		transform.position = position;
		if (m_returning)
		{
			// Degrees per frame are scaled by the leg's duration, so the spin adds up to roughly
			// 450 degrees over the whole return leg however long it lasts.
			float amountOfTurn = Time.deltaTime * 450f / m_timeToReturn;
			transform.Rotate(-Vector3.forward * amountOfTurn, Space.Self);
		}
		else
		{
			currentCoord = HexCoord.AtPosition(transform.position);
			if (currentCoord != m_previousCoord)
			{
				CheckForEnemyHit(currentCoord);

				// Probing 0.2 units to each side along the hammer's right axis means a single cell
				// change also checks neighbouring cells the hammer's width passes over.
				HexCoord beforeCoord = HexCoord.AtPosition(transform.position - transform.right * 0.2f);
				if (beforeCoord != currentCoord)
				{
					CheckForEnemyHit(beforeCoord);
				}
				HexCoord afterCoord = HexCoord.AtPosition(transform.position + transform.right * 0.2f);
				if (afterCoord != currentCoord)
				{
					CheckForEnemyHit(afterCoord);
				}
				m_previousCoord = currentCoord;
			}
			// Points the hammer's up axis back toward the origin, then twists it about that axis
			// by the angle between its forward and the thrower's right, orienting it relative to
			// the thrower.
			transform.up = -(m_targetPosition - m_originPosition).normalized;
			float angle = Vector3.Angle(transform.forward, m_Executer.transform.right);
			transform.Rotate(Vector3.up * angle, Space.Self);
		}

		if (t >= 1f)
		{
			if (!m_returning)
			{
				// Turning around restarts the leg from the hammer's actual position with the
				// counter reset, heading for the return point given to Throw.
				m_returning = true;
				m_timeCounter = 0f;
				m_originPosition  = transform.position;
				m_originalRotation = transform.rotation;
				m_targetPosition = m_positionToReturn;
			}
			else
			{
				m_hasFinished = true;
            }
			m_positionReachedCallback(position, m_hasFinished);

		}
	}

	private void CheckForEnemyHit(HexCoord currentCoord)
	{
		GFFGridCell cell = m_grid.GetCell(currentCoord);
		// Asks the cell for a fighter on the side opposite the thrower, also passing the thrower
		// itself. Only a non-null result reaches the enemy-hit callback.
		AbstractFighter fighter = cell.GetFighterIfAny(!m_Executer.IsPlayer, m_Executer);
		if (fighter != null)
		{
			m_enemyHitCallback(fighter);
        }
	}

    public void RotateToIdentity()
    {
		m_rotateToIdentity = true;
    }

	#endregion

	#region --------   CUSTOM METHODS   --------
	#endregion

	#region --------   PROPERTIES METHODS  --------
	#endregion
}
