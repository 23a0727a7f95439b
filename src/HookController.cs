/*
 * Moves a hook from a hand toward a target point, holds it there briefly, then reels it back, and
 * redraws a two-point chain and its shadow from the other hand to the hook every frame. Throw
 * records the start and target points and sets grabbing. Update then walks through phases chosen
 * by timeCounter and the grabPositionReached and waitingForPull flags, raising
 * GrabPositionReached, OnPull and ReturnPositionReached in that order. PlaceInHand has to run
 * before Update, because Update reads hookOtherHandAnchor. Replay ticks are counted when the hook
 * enters a new hex cell, at the pull and at the return.
 */
using UnityEngine;
using Settworks.Hexagons;

public partial class HookController : MonoBehaviour
{
    public LineRenderer hookChain;
    public LineRenderer hookChainShadowCaster;
    public float grabTravelTime = 0.5f;
    public AnimationCurve grabTravelCurve = new AnimationCurve();
    public float waitingForPullTime = 0.2f;
    public float returnTravelTime = 0.5f;
    public AnimationCurve returnTravelCurve = new AnimationCurve();
    private Transform hookHandAnchor;
    private Transform hookOtherHandAnchor;
    private Transform targetAttachAnchor;
    private Vector3 originPosition;
    private Vector3 targetPosition;
    private Vector3 travelDirection;
    /// <summary>
    /// Sideways shift used for every hex lookup, of length 0.1 times the horizontal travel
    /// distance, so a level 10-unit throw samples a point 1 unit to one side of the hook.
    /// </summary>
    private Vector3 offsetToAvoidIndeterministicBehaviour;
    private HexCoord currentPoint;
    private float timeCounter;
    private bool grabbing;
    private bool grabPositionReached;
    private bool waitingForPull;

    public event System.Action OnPull;
    public event System.Action GrabPositionReached;
    public event System.Action ReturnPositionReached;

    public void PlaceInHand(Transform _handAnchor, Transform _otherHandAnchor)
    {
        hookOtherHandAnchor = _otherHandAnchor;
        hookHandAnchor = _handAnchor;
        transform.SetParent(_handAnchor);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        grabbing = false;
        // Runs Update right away so the chain points move to the new hand this frame.
        Update();
    }

    public void Throw(Vector3 _targetPosition)
    {
        timeCounter = 0f;
        grabPositionReached = false;
        originPosition = transform.position;
        targetPosition = _targetPosition;
        transform.SetParent(null);
        travelDirection = _targetPosition - originPosition;
        // Points the hook's up axis back toward the origin, then turns it 90 degrees about that
        // same local axis.
        transform.up = -1f * travelDirection;
        transform.Rotate(Vector3.up * 90f);
        grabbing = true;
        offsetToAvoidIndeterministicBehaviour = Vector3.Cross(travelDirection, Vector3.up) * 0.1f; 
        // Starts from the launch cell, so the first Update counts no tick unless the hook has
        // already crossed into another cell.
        currentPoint = HexCoord.AtPosition(transform.position + offsetToAvoidIndeterministicBehaviour);
        Update();   
    }

    public void AttachToTarget(Transform _target)
    {
        targetAttachAnchor = _target;
    }

    public void DettachFromCurrentTarget()
    {
        targetAttachAnchor = null;
    }

    void Update()
    {
        hookChain.SetPosition(0, hookOtherHandAnchor.transform.position);
        hookChain.SetPosition(1, transform.position);
        hookChainShadowCaster.SetPosition(0, hookOtherHandAnchor.transform.position);
        hookChainShadowCaster.SetPosition(1, transform.position);

        if(grabbing)
        {
            HexCoord hexPosition = HexCoord.AtPosition(transform.position + offsetToAvoidIndeterministicBehaviour);
            if(currentPoint != hexPosition)
            {
                string incrementTickReason = null;
                CombatManager.Instance.ReplayManager.IncrementTickCount(incrementTickReason);
            }
            currentPoint = hexPosition;
            // Outward phase: the curve is sampled at normalized time, so with grabTravelTime 0.5
            // and timeCounter 0.25 it is evaluated at 0.5. The counter rises after positioning, so
            // the final lerp can fall short of 1, and the next branch snaps the hook onto the
            // target.
            if(!grabPositionReached && timeCounter < grabTravelTime)
            {
                float pointOnCurve = grabTravelCurve.Evaluate(timeCounter / grabTravelTime);
                transform.position = Vector3.Lerp(originPosition, targetPosition, pointOnCurve);
                timeCounter += Time.deltaTime;
            }
            else if(!grabPositionReached && timeCounter >= grabTravelTime)
            {
                timeCounter = 0f;
                grabPositionReached = true;
                waitingForPull = true;
                transform.position = targetPosition;
                if(GrabPositionReached != null)
                    GrabPositionReached();
            }
            else if(grabPositionReached && waitingForPull && timeCounter < waitingForPullTime)
            {
                timeCounter += Time.deltaTime;
            }
            else if(grabPositionReached && waitingForPull && timeCounter >= waitingForPullTime)
            {
                timeCounter = 0f;
                waitingForPull = false;
                string incrementTickReason = null;
                CombatManager.Instance.ReplayManager.IncrementTickCount(incrementTickReason);

                if(OnPull != null)
                    OnPull();
            }
            else if(grabPositionReached && !waitingForPull && timeCounter < returnTravelTime)
            {
                // The return lerps from the fixed target toward the hand's current position, which
                // can move while the hook travels.
                float distanceRemaining = Vector3.Distance(transform.position, hookHandAnchor.transform.position);
                // Within 5.5 units of the hand, the return is cut short: setting the counter to
                // returnTravelTime sends the next frame to the final branch, which snaps the hook
                // to the hand.
                if(distanceRemaining < 5.5f)
                {
                    timeCounter = returnTravelTime;
                }
                else
                {
                    float pointOnCurve = returnTravelCurve.Evaluate(timeCounter / returnTravelTime);
                    transform.position = Vector3.Lerp(targetPosition, hookHandAnchor.transform.position, pointOnCurve);
                }
                timeCounter += Time.deltaTime;
            }
            else if(grabPositionReached && !waitingForPull && timeCounter >= returnTravelTime)
            {
                timeCounter = 0f;
                transform.position = hookHandAnchor.transform.position;
                string incrementTickReason = null;
                CombatManager.Instance.ReplayManager.IncrementTickCount(incrementTickReason);
                if(ReturnPositionReached != null)
                    ReturnPositionReached();
                // Stops the phase logic. grabPositionReached stays true until the next Throw
                // resets it.
                grabbing = false;
            }
        }

        // Runs after the phases, so an attached target overrides any movement made this frame.
        if(targetAttachAnchor != null)
        {
            transform.position = targetAttachAnchor.transform.position;
        }
    }
}
