using UnityEngine;
/// <summary>
/// This component controls how the fighter manages his rotation based on different logics.
/// </summary>
public partial class FighterRotationMovement : MonoBehaviour
{
    [SerializeField] private bool m_isDummy;
    private Animator myAnimator;
    private Vector3 lookAtPoint;
    private System.Action onFinishLookAt;


    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
        enabled = false; // This component shouldn't be active at the start.
    }
            

    /// <summary>
    /// Runs only while a turn is in progress; Finish disables the component again.
    /// </summary>
    private void Update()
    {
        if (m_isDummy)
        {
            return;
        }

        // Calculate the direction from the player to the look at point
        Vector3 relativePos = lookAtPoint - transform.position;

        // Normalize the direction
        Vector3 normalizedDirection = relativePos.normalized;

        // Create the rotation from the direction
        Quaternion rotation = Quaternion.LookRotation(normalizedDirection);

        // We gradually lerp the rotation towards the target rotation.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, Time.deltaTime * 400);

        // Get the Y rotation of the player
        float angle = Vector3.Angle(transform.forward, normalizedDirection);

        // If we are slightly rotated towards to point then we stop
        if (angle < 5)
        {
            // Within 5 degrees the turn is considered done, and Finish still snaps the heading
            // exactly.
            Finish();
        }
    }
    /// <summary>
    /// Makes the player look at a focus point
    /// </summary>
    /// <param name="_point"></param>
    /// <param name="_inmediate"></param>
    /// <param name="_turnFinished"></param>
    public void LookAtPoint(Vector3 _point, bool _inmediate = false, System.Action _turnFinished = null)
    {
        if (m_isDummy)
        {
            return;
        }

        // Replaces any earlier callback, so only the latest caller is told when the turn ends.
        onFinishLookAt = _turnFinished;

        lookAtPoint = _point;

        enabled = true;

        if (_inmediate)
        {
            RotateInmediately();
        }
        else
        {

            var normalizedDirection = (lookAtPoint - transform.position).normalized;
            float angle = Vector3.Angle(transform.forward, normalizedDirection);

            // The "move" animation runs only for turns over 35 degrees; smaller turns rotate
            // without it.
            if (angle > 35f)
            {
                GetAnimator().SetBool("move", true);

            }
        }
    }
    /// <summary>
    /// Clears the callback invoked when the turn finishes
    /// </summary>
    public void Interrupt()
    {
        onFinishLookAt = null;
    }

    /// <summary>
    /// Immediately looks at the player's focus point
    /// </summary>
    public void RotateInmediately()
    {
        if (m_isDummy)
        {
            return;
        }

        // Only acts during an active turn, so it does nothing before LookAtPoint has been called.
        if (!enabled)
        {
            return;
        }

        transform.LookAt(lookAtPoint);
        Finish();
    }

    /// <summary>
    /// Finishes the look at behaviour
    /// </summary>
    void Finish()
    {
        if (m_isDummy)
        {
            return;
        }

        // Disabled before the callback runs, so a callback that starts a new turn is not cancelled
        // afterwards.
        enabled = false;
        GetAnimator().SetBool("move", false);

        var normalizedDirection = (lookAtPoint - transform.position).normalized;

        FixRotation(normalizedDirection);
        
        if (onFinishLookAt != null)
        {
            onFinishLookAt();
        }
    }

    /// <summary>
    /// This method helps to lock the eulerAngles to multiple of 30 degrees to keep the player in the right place to attack
    /// </summary>
    /// <param name="_direction"></param>
    public void FixRotation(Vector3 _direction)
    {
        if (m_isDummy)
        {
            return;
        }

        if (_direction != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(_direction);

        // Only the yaw is snapped; pitch and roll from LookRotation are kept.
        Vector3 euler = transform.eulerAngles;

        float yEuler = euler.y;
        // Rounds to the nearest 30 degrees and adds 1, so 44 becomes 31 and 46 becomes 61.
        yEuler = Mathf.Round(yEuler / 30) * 30;
        yEuler += 1;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, yEuler, transform.eulerAngles.z);
    }


    Animator GetAnimator()
    {
        if(myAnimator == null)
        {
            myAnimator = GetComponent<Animator>();
        }

        return myAnimator;
    }

  
}
