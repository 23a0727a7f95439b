/*
 * Flies a spinning chakram through a list of world positions and then to a return point, giving
 * each leg a share of the total flight time in proportion to its length. Throw stores the path,
 * precomputes the per-leg times and picks the first target. Update then interpolates along the
 * current leg, optionally bends it sideways, spins the object, and at the end of each leg reports
 * the arrival through the callback before moving to the next leg. After the return leg it stops
 * and detaches its trail particles, which are destroyed after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThrowableChakram : MonoBehaviour
{
    [SerializeField] private AnimationCurve m_lateralOffsetCurve;
    [SerializeField] private float m_maxLateralOffset;
    [SerializeField] private bool m_useLateralOffset;
    [SerializeField] private float m_delayToDestroyTrail = 2;

    float m_timeFlying;
    /// <summary>
    /// Seconds since the current leg began. CalculateNextTarget resets it.
    /// </summary>
    float m_timeCounter;
    bool m_thrown;

    List<Vector3> m_positions;
    Vector3 m_positionToReturn;

    ParticleSystem m_trail;

    private float m_verticalRotation;

    public delegate void PositionReached(Vector3 position, int index, bool returning);
    /// <summary>
    /// Called at each leg end with the arrival position, the leg index and whether that was the
    /// return leg.
    /// </summary>
    public PositionReached m_positionReachedCallback;

    /// <summary>
    /// The list must hold at least one position, since section distances index positions[0].
    /// m_trail is taken from a child ParticleSystem here when it is not already set.
    /// </summary>
    public void Throw(List<Vector3> positions, Vector3 positionToReturn, float timeFlying, PositionReached positionReachedCallback)
    {
        m_positions = positions;
        m_positionToReturn = positionToReturn;
        m_positionReachedCallback = positionReachedCallback;
        m_timeFlying = timeFlying;
        m_thrown = true;
        if (m_trail == null) m_trail = GetComponentInChildren<ParticleSystem>();

        m_sectionFlyingTimes = CalculateSectionsFlyingTimes(m_timeFlying, m_positions, m_positionToReturn);
        m_positionsIndex = 0;
        // After this call, m_positionsIndex advances only in Update.
        CalculateNextTarget(m_positionsIndex);
    }

    Vector3 m_originPosition, m_targetPosition;
    int m_positionsIndex = 0;
    bool m_returning = false;
    /// <summary>
    /// One entry per leg: positions.Count legs to the positions plus the return leg.
    /// </summary>
    float[] m_sectionFlyingTimes;

    private void CalculateNextTarget(int positionIndex)
    {
        m_timeCounter = 0;

        // Each leg starts wherever the chakram currently is, which includes any lateral offset
        // from the previous frame, not exactly at the previous target.
        m_originPosition = transform.position;

        // An index past the last position selects the return leg. The comparison uses the field,
        // which equals the argument in every call here.
        if (m_positionsIndex < m_positions.Count)
        {
            m_targetPosition = m_positions[positionIndex];
        }
        else
        {
            m_targetPosition = m_positionToReturn;
            m_returning = true;
        }

        transform.position = m_originPosition;
    }

    private float[] CalculateSectionsFlyingTimes(float totalFlyingTime, List<Vector3> positions, Vector3 returnPosition)
    {
        var totalTravelDistance = 0f;
        var sectionalTravelDistances = CalculateFlyingSectionDistances(positions, returnPosition, out totalTravelDistance);

        var sectionsTimes = new float[positions.Count + 1];
        for (int i = 0; i < sectionalTravelDistances.Length; i++)
        {
            // Example: legs of 3, 4 and 5 units with 2.4 s in total give 0.6, 0.8 and 1.0 s.
            sectionsTimes[i] = (sectionalTravelDistances[i] / totalTravelDistance) * totalFlyingTime;
        }

        return sectionsTimes;
    }

    public float[] CalculateFlyingSectionDistances(List<Vector3> positions, Vector3 returnPosition, out float totalTravelDistance)
    {
        float[] distances = new float[positions.Count + 1];

        // this wont be the true initial position of the chakram since it has been spawned 
        // little before towards the line it has to stay, but its close enough to give us a 
        // good enough time estimation for its travel time towards the first target
        var initialPosition = transform.position;

        // The first leg is measured from the current position. The last leg runs from the final
        // position to the return point.
        distances[0] = (initialPosition - positions[0]).magnitude;
        distances[distances.Length - 1] = (returnPosition - positions[positions.Count - 1]).magnitude;

        for (int i = 1; i < positions.Count; i++)
        {
            distances[i] = (positions[i - 1] - positions[i]).magnitude;
        }

        totalTravelDistance = distances.Sum();

        return distances;
    }

    private void Update()
    {
        if (!m_thrown)
            return;

        var deltaTime = Time.deltaTime;
        m_timeCounter += deltaTime;
        var sectionFlyingTime = m_sectionFlyingTimes[m_positionsIndex];
        // This fraction can exceed 1 on the last frame of a leg. Vector3.Lerp clamps it, so the
        // position stops at the target.
        var lerpSection = m_timeCounter / sectionFlyingTime;

        var nextPosition = Vector3.Lerp(m_originPosition, m_targetPosition, lerpSection);
        transform.position = nextPosition;

        var targetNormalizedDirection = (m_targetPosition - m_originPosition).normalized;

        // The first leg always flies straight. Later legs, including the return leg, may curve.
        var lateralOffsetEnabled = m_useLateralOffset && m_positionsIndex > 0;

        if (lateralOffsetEnabled)
        {
            var lateralOffset = m_maxLateralOffset * m_lateralOffsetCurve.Evaluate(lerpSection);
            // Crossing the travel direction with down gives the horizontal right-hand side; for
            // example, travel along +Z yields +X. The curve is sampled with the unclamped
            // fraction.
            var right = Vector3.Cross(targetNormalizedDirection, Vector3.down);
            var lateralOffsetPosition = right * lateralOffset;
            transform.position += lateralOffsetPosition;
        }

        // Facing is reset to the travel direction each frame, then the accumulated spin angle,
        // growing at 1600 degrees per second, is applied about the local up axis.
        transform.forward = targetNormalizedDirection;
        m_verticalRotation += 1600f * Time.deltaTime;
        transform.rotation *= Quaternion.AngleAxis(m_verticalRotation, Vector3.up);

        if (lerpSection >= 1)
        {
            // On the return leg the reported index equals positions.Count.
            m_positionReachedCallback.Invoke(nextPosition, m_positionsIndex, m_returning);

            if (!m_returning)
            {
                m_positionsIndex++;
                CalculateNextTarget(m_positionsIndex);
            }
            else
            {
                m_thrown = false;

                if (m_trail != null)
                {
                    // Unparenting lets the trail keep playing on its own until it is destroyed
                    // after the delay. The chakram object itself is not destroyed here.
                    m_trail.transform.parent = null;
                    Destroy(m_trail.gameObject, m_delayToDestroyTrail);
                }
            }

        }
    }
}
