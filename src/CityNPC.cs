/*
 * Drives a city NPC that wanders the NavMesh and walks to buildings to hammer at them, using a
 * three-state machine of idle, moving and building. Awake creates the FSM and registers the three
 * nested states. Each state casts its FSM owner back to CityNPC and calls this class's private
 * animation and decision methods. WhatToDo is the shared decision point: it sets the NavMeshAgent
 * destination, either around buildingToBuild or at a random point, and switches to moving. Moving
 * hands over to building or idle on arrival, and idle and building call WhatToDo again once their
 * timed wait runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public partial class CityNPC : MonoBehaviour
{
    #region Variables

    #region Bools

    #endregion

    #region Ints

    #endregion

    #region Floats

    #endregion

    #region Strings

    #endregion

    #region Vector2s

    #endregion

    #region Vector3s

    #endregion

    #region Object References

    /// <summary>
    /// While this is non-null, WhatToDo targets a ring around it, and MovingState enters
    /// BuildingState on arrival instead of IdleState.
    /// </summary>
    [HideInInspector]
    public Building buildingToBuild;
    [SerializeField]
    private bool showGizmos = false;
    /// <summary>
    /// Visible only during BuildingState; its position is where the hit sound plays and the
    /// particles emit.
    /// </summary>
    [SerializeField]
    private GameObject hammer;
    [SerializeField]
    private AudioClip hammerHit;

    /// <summary>
    /// Legacy Animation clip names, crossfaded by the GoTo methods only when no Animator is on this
    /// GameObject.
    /// </summary>
    [SerializeField]
    private string buildAnimName;
    [SerializeField]
    private string idleAnimName;
    [SerializeField]
    private string walkAnimName;

    [SerializeField]
    private AudioClip[] footStepsNormal;
    [SerializeField]
    private AudioClip[] footStepsConcrect;
    [SerializeField]
    private AudioClip[] footStepsStone;

    /// <summary>
    /// Awake registers these exact instances, and every transition compares or switches by
    /// reference to them.
    /// </summary>
    [SerializeField]
    private IdleState idleState = new IdleState();
    [SerializeField]
    private MovingState movingState = new MovingState();
    [SerializeField]
    private BuildingState buildingState = new BuildingState();

    public FSM Fsm { get; private set; }
    public NavMeshAgent myNavMeshAgent { get; private set; }
    #endregion

    #region Other/unsorted

    #endregion

    #endregion

    #region Awake/Start/Update

    /// <summary>
    /// Awake overwrites any inspector value with GetComponent. It ends null when the GameObject has
    /// no Animator, which makes the GoTo methods fall back to myAnimation.
    /// </summary>
    [SerializeField]
    Animator myAnimator;
    Animation myAnimation;

    void Awake ()
    {
        myAnimator = GetComponent<Animator>();
        myAnimation = GetComponent<Animation>();

        Fsm = FSM.CreateFSM(this);
        Fsm.AddFSMState(idleState, movingState, buildingState);
        myNavMeshAgent = GetComponent<NavMeshAgent>();
    }

	void Start ()
    {
        ToggleHammer(false);
        // Assumes a FloorMarksAndShadows component on the same GameObject; otherwise GetComponent
        // returns null and the call throws.
        GetComponent<FloorMarksAndShadows>().Initialize();        
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Storing the building before WhatToDo makes the decision head for it at once, whatever the
    /// current state is.
    /// </summary>
    public void GoToBuild(Building _building)
    {
        buildingToBuild = _building;
        WhatToDo();
    }

    public void ConstructionSound()
    {
        // Plays nothing unless the current state is this NPC's BuildingState. The pitch is
        // randomized between 0.8 and 1.2 so repeated hits differ.
        if (Fsm.GetCurrentState() == buildingState)
        {
            SoundManager.Instance.Play3DSound(hammerHit, hammer.transform.position, Random.Range(0.8f, 1.2f), SoundManager.SoundMangerAudiomixers.SFX);
            ParticleSystemManager.Instance.Emit(particlesOnConstruction, hammer.transform.position, true);
        }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Makes the first wander target a plain random offset instead of a NavMesh sample; WhatToDo
    /// clears it after the first wander decision.
    /// </summary>
    private bool isFirstTimeWhatToDo = true;
    private void WhatToDo ()
    {
        if (buildingToBuild != null)
        {
            // Writes movementPosition as a side effect.
            GetPoisitionNearBuilding();
            myNavMeshAgent.destination = movementPosition;
            Fsm.ChangeState(movingState);
        }
        else
        {
            // Gives an offset of up to 100 units in a random horizontal direction; a negative
            // scale only flips the direction.
            Vector3 randomDirection = Random.insideUnitSphere * Random.Range(-100f, 100f);
            randomDirection.y = 0f;
            Vector3 origin = transform.position+randomDirection;

            NavMeshHit navMeshHit = new NavMeshHit();
            int counter = 0;
            if(isFirstTimeWhatToDo)
            {
                // Picks a point up to 10 units away, with y forced to 0 whatever the NPC's height,
                // and does not check it against the NavMesh.
                movementPosition = transform.position + Random.insideUnitSphere * 10f;
                movementPosition.y = 0f;
            }
            else
            {
                // Retries with fresh offsets until a NavMesh point lies within 4 units of origin.
                // Tracing the counter, the break fires on the 22nd loop pass, so there are at most
                // 22 SamplePosition calls. Retries set the offset's y to 0.5 instead of 0.
                while (!NavMesh.SamplePosition(origin, out navMeshHit, 4f, NavMesh.AllAreas))
                {
                    randomDirection = Random.insideUnitSphere * Random.Range(-100f, 100f);
                    randomDirection.y = 0.5f;
                    origin = transform.position+randomDirection;

                    if(counter++>20)
                    {
                        break;
                    }
                }

                // If the loop ended by break, navMeshHit holds what the last unsuccessful sample
                // wrote.
                movementPosition = navMeshHit.position;
            }

            myNavMeshAgent.destination = movementPosition;
            Fsm.ChangeState(movingState);
            isFirstTimeWhatToDo = false;
        }
    }

    private void GetPoisitionNearBuilding ()
    {
        // Places the target 2 units beyond the obstacle radius in a random horizontal direction.
        // For a radius of 3, the NPC stops 5 units from the building's pivot, at the pivot's
        // height. If the flattened direction is near zero, normalized yields zero and the target
        // is the pivot itself.
        float obstacleRadious = buildingToBuild.GetObstacleRadious();
        Vector3 direction = Random.insideUnitSphere;
        direction.y = 0f;
        direction = direction.normalized * (obstacleRadious + 2f);
        movementPosition = buildingToBuild.transform.position + direction;
    }

    private void ToggleHammer (bool _show)
    {
        hammer.SetActive(_show);
    }

    private void GoToIdle ()
    {
        if(myAnimator!=null)
        {
            // Checking layer 0's current state first avoids leaving a trigger pending when the
            // Animator is already in Idle, because Animator triggers stay set until a transition
            // consumes them.
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                myAnimator.SetTrigger("idle");
            }
            
        }
        else
        {
            myAnimation.CrossFade(idleAnimName);
        }

    }

    private void GoToWalking()
    {
        if(myAnimator!=null)
        {
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walking"))
            {
                myAnimator.SetTrigger("walking");
            }
            
        }
        else
        {
            myAnimation.CrossFade(walkAnimName);
        }
    }

    private void GoToConstructionAction ()
    {
        if(myAnimator!=null)
        {
            // Unlike idle and walking, this trigger is set without a state check.
            myAnimator.SetTrigger("building");
        }
        else
        {
            myAnimation.CrossFade(buildAnimName);
        }
    }

    #endregion

    #region Editor_Methods

    private void OnDrawGizmos()
    {
        // Runs only in play mode, because myNavMeshAgent is assigned in Awake. The first sphere
        // uses whatever Gizmos color was current, and red applies only to the agent destination
        // sphere.
        if (showGizmos && Application.isPlaying)
        {
            Gizmos.DrawSphere(movementPosition, 1f);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(myNavMeshAgent.destination, 0.5f);
        }
    }

    #endregion
    #region struct

    #endregion

    #region Childs
    [System.Serializable]
    public partial class IdleState : FSM.FSMState
    {
        #region Variables

        #region Bools

        #endregion

        #region Ints

        #endregion

        #region Floats

        #endregion

        #region Strings

        #endregion

        #region Vector2s

        #endregion

        #region Vector3s

        #endregion

        #region Object References

        /// <summary>
        /// Typed owner cached in Init, used to call CityNPC's private methods.
        /// </summary>
        private CityNPC myOwner;

        #endregion

        #region Other/unsorted

        #endregion

        #endregion

        #region Override Methods

        #region Public

        public override void Init ()
        {
            base.Init();
            myOwner = owner as CityNPC;
        }

        public override void Enter (Hashtable _parameters)
        {
            base.Enter(_parameters);
            myOwner.GoToIdle();
            // Sets an absolute deadline on the level clock: now plus the value returned by
            // timeToBeIdle.SetWithRandomValue().
            timeToExitIdle = Time.timeSinceLevelLoad + timeToBeIdle.SetWithRandomValue();
        }

        public override void Update ()
        {
            
            base.Update();

            // WhatToDo switches to MovingState, so this fires once per idle period.
            if(Time.timeSinceLevelLoad > timeToExitIdle)
            {    
                myOwner.WhatToDo();
            }
        }

        #endregion

        #region Private

        #endregion

        #region Editor_Methods

        #endregion

        #endregion
    }

    [System.Serializable]
    public partial class MovingState : FSM.FSMState
    {
        #region Variables

        #region Bools

        #endregion

        #region Ints

        #endregion

        #region Floats

        #endregion

        #region Strings

        #endregion

        #region Vector2s

        #endregion

        #region Vector3s

        #endregion

        #region Object References

        private CityNPC myOwner;

        #endregion

        #region Other/unsorted

        #endregion

        #endregion

        #region Override Methods

        #region Public
        public MovingState()
        {

        }

        public override void Init()
        {
            base.Init();
            myOwner = owner as CityNPC;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            myOwner.GoToWalking();
        }

        public override void Update()
        {
            base.Update();

            // Tests arrival on squared distance: below 0.1 means closer than about 0.316 units.
            // The test is full 3D, so a destination at a different height from the NPC's pivot
            // must also be within that distance vertically.
            if((myOwner.transform.position - myOwner.myNavMeshAgent.destination).sqrMagnitude < 0.1)
            {
                if(myOwner.buildingToBuild==null)
                {
                    myOwner.Fsm.ChangeState(myOwner.idleState);
                }
                else
                {
                    myOwner.Fsm.ChangeState(myOwner.buildingState);
                }
            }
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            // Clears the agent path so it stops steering during idle or building; the next
            // WhatToDo sets a new destination.
            myOwner.myNavMeshAgent.ResetPath();
        }

        #endregion

        #region Private

        #endregion

        #region Editor_Methods
        #endregion

        #endregion

    }

    [System.Serializable]
    public partial class BuildingState : FSM.FSMState
    {
        #region Variables

        #region Bools

        #endregion

        #region Ints

        #endregion

        #region Floats

        #endregion

        #region Strings

        #endregion

        #region Vector2s

        #endregion

        #region Vector3s

        #endregion

        #region Object References

        private CityNPC myOwner;

        #endregion

        #region Other/unsorted

        #endregion

        #endregion

        #region Override Methods

        #region Public
        public BuildingState()
        {

        }

        public override void Init()
        {
            base.Init();
            myOwner = owner as CityNPC;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            myOwner.ToggleHammer(true);
            myOwner.GoToConstructionAction();
            // Sets the deadline after which the NPC walks to another spot near the building.
            choosenTimeToChangePosition = Time.timeSinceLevelLoad + timeToChangePosition.SetWithRandomValue();
            // Requires buildingToBuild to be non-null, which MovingState checks before switching
            // here. LookAt turns the whole transform, including pitch when heights differ.
            myOwner.transform.LookAt(myOwner.buildingToBuild.transform.position);
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.ToggleHammer(false);
        }

        public override void Update()
        {   
            base.Update();
            if (Time.timeSinceLevelLoad > choosenTimeToChangePosition)
            {
                // While buildingToBuild stays set, WhatToDo picks a fresh point on the ring around
                // the same building, so the NPC moves around it between bouts of hammering.
                myOwner.WhatToDo();
            }
        }

        #endregion

        #region Private

        #endregion

        #region Editor_Methods
        #endregion

        #endregion

    }
    #endregion
}
