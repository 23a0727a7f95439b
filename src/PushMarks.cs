/*
 * Draws a sprite mark that stretches along its x scale to match how far a target has moved since
 * Initialize, tinted with the given colour. It stops stretching once the fighter's FSM leaves its
 * pushed or end-step state.
 */
using UnityEngine;

public class PushMarks : MonoBehaviour {

    Transform target;
    AbstractFighter fighter;
    bool moving;
    Vector3 originalPosition;

    public void Initialize(Transform _target, AbstractFighter _fighter, Color _color)
    {
        fighter = _fighter;
        target = _target;
        moving = true;
        fighter.Fsm.OnStateChange += HandleOnStateChange;


        // Raised 0.01 units above the target; right is turned against the target's forward, then
        // the mark is rotated 90 degrees about x so it lies flat.
        transform.position = _target.position + Vector3.up * .01f;
        transform.right = -_target.forward;
        transform.rotation *= Quaternion.AngleAxis (90, Vector3.right);
        Vector3 _scale = transform.localScale;
        // Starting at zero width keeps the mark invisible until the target moves.
        _scale.x = 0;
        transform.localScale = _scale;
        originalPosition = target.position;
        GetComponent<SpriteRenderer>().color = _color;
    }

    void OnDisable()
    {
		if (fighter != null)
		{
	        	fighter.Fsm.OnStateChange -= HandleOnStateChange;
		}
    }

	private void HandleOnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState) 
	{
        if(_oldState == fighter.pushedState || _oldState == fighter.endStepState)
        {
            moving = false;
        }
	}
	
	void Update () {
        if (moving)
        {
            float _dist = (target.position - originalPosition).magnitude; 
            Vector3 _scale = transform.localScale;
            // For example, a target that has moved 2 units from its start gives an x scale of 2.
            _scale.x = _dist;
            transform.localScale = _scale;
        }
    }
}
