using UnityEngine;

/// <summary>
/// This Script is a bit overdesigned for this little project, but it is in charge of applying the IK in the look at point and the character
/// to make it feel more dynamic. The IK is going as far as adding a vertical offset based on how close is the Player to the target.
/// </summary>
public partial class FighterIK : MonoBehaviour
{
    private static readonly int idleNormalHash = Animator.StringToHash("IdleNormal");
    private static readonly int movementHash = Animator.StringToHash("Movement");
    private static readonly int dodgeHash = Animator.StringToHash("Dodge");
    // Body, head, eyes and clamp weights of the look-at.
    public Vector4 weights = new Vector4(0.3f, 1f, 1f, 0.5f);
    public AnimationCurve ikVerticalOffset = new AnimationCurve();
    private Animator myAnimator;
    private Transform selectedTarget;
    private Vector3 lookAtPosition;
    private Vector3 currentLookAtPosition;
    private float currentWeight;
    private float weightTarget;

    /// <summary>
    /// Starts disabled so OnAnimatorIK does no look-at work until SetTarget enables the component.
    /// </summary>
    private void Start()
    {
        myAnimator = GetComponent<Animator>();
        enabled = false; // This component shouldn't be active at the start
    }

    /// <summary>
    /// Seeds the smoothed point 5 units ahead so MoveTowards does not sweep in from a stale or zero
    /// position on the first IK pass.
    /// </summary>
    private void OnEnable()
    {
        currentLookAtPosition = transform.position + transform.forward * 5;             
    }

    private void OnAnimatorIK(int layerIndex)
    {
        if (CombatManager.Instance == null)
        {
            // if we are not controlling a combat manager, we don't add any IK
            return;
        }

        if (myAnimator == null)
        {
            return;
        }

        // Full weight only in movement, idle or dodge states on layer 0; every other state eases
        // the look-at out.
        AnimatorStateInfo info = myAnimator.GetCurrentAnimatorStateInfo(0);
        if (info.shortNameHash == movementHash || myAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == idleNormalHash)
        {
            weightTarget = 1;
        }
        else
        {
            AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.shortNameHash == dodgeHash)
            {
                weightTarget = 1;
            }
            else
            {
                weightTarget = 0;
            }
        }

        // The point moves at most 40 units per second, so a target switch turns the head gradually
        // instead of snapping.
        currentLookAtPosition = Vector3.MoveTowards(currentLookAtPosition, lookAtPosition, Time.deltaTime * 40);
        currentWeight = Mathf.Lerp(currentWeight, weightTarget, Time.deltaTime * 8);
        
        // Below 0.01 nothing is set, so neither lookAtPosition nor the look-at pose is refreshed
        // while the weight is faded out.
        if (currentWeight >= 0.01f)
        {
            // Calculate the distance from the Player to the focus point with a dot product
            float distanceFromPlayerToTarget = Vector3.Dot(transform.forward, 
                currentLookAtPosition - transform.position);
            // The forward projection maps -1.5 to 0 and 0.1 to 1, so a point behind the fighter
            // gets no look-at weight.
            float atRangeRatio = Mathf.InverseLerp(-1.5f,0.1f, distanceFromPlayerToTarget);

            // With the ratio we lerp the atRangeRatio with itself
            atRangeRatio = atRangeRatio * Mathf.Lerp(0, 1, atRangeRatio);

            // If this is true, then we are focusing on a specific target
            if(selectedTarget != null) 
            {     
                lookAtPosition = selectedTarget.position;        
            }
            // If not, we just set the look at point in front of the player
            else
            {
                lookAtPosition = transform.position + transform.forward * 5;
            }

            // Set weight for relative body parts
            myAnimator.SetLookAtWeight(currentWeight * atRangeRatio, weights.x, weights.y, weights.z, weights.w);


            // Calculate the sqr distance between the Player position and the Player focus to set the vertical offset that will bring
            // the player focus up if its low or down if it's high
            Vector3 worldDir = currentLookAtPosition - transform.position;
            float sqrD = worldDir.sqrMagnitude;
            // The squared distance is scaled so 180 reads the curve at 1; for example a target 6
            // units away reads the curve at 36/180 = 0.2, and the result is multiplied by 10.
            var verticalOffset = ikVerticalOffset.Evaluate(sqrD / 180f) * 10;

            // Assign the vertical offset to the y parameter of the focus
            myAnimator.SetLookAtPosition(currentLookAtPosition + new Vector3(0, verticalOffset, 0));
        }
    }

    /// <summary>
    /// Toggles the IK on or off
    /// </summary>
    /// <param name="_option"></param>
    public void ToggleIK(bool _option)
    {
        if (_option)
        {
            weightTarget = 1;
        }
        else
        {
            weightTarget = 0;
        }
    }

    /// <summary>
    /// Focus on a specific target
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_overrideCurrentLookAtPosition"></param>
    public void SetTarget(Transform _target, bool _overrideCurrentLookAtPosition = false)
    {
        enabled = true;

        // The new target is stored first, so this turns the IK on when a target is given, and
        // snaps the smoothed point to that new target only when asked to.
        selectedTarget = _target;

        if (selectedTarget == null)
        {
            ToggleIK(false);
        }
        else
        {
            if (_overrideCurrentLookAtPosition)
                currentLookAtPosition = selectedTarget.transform.position;
            ToggleIK(true);
        }
    }
}
