/*
 * Drives a combat camera through a finite-state machine with six nested states: intro, choosing
 * fighters, combat follow, skill application, results and chest display. Awake registers the
 * states and enters the choose-fighters state; the public state-switching methods return the
 * duration of the camera move they start, so a caller can wait for it. During combat the camera
 * projects every fighter to the screen, frames their bounding box, raycasts its centre onto the
 * Floor layer and eases toward a point backed off along its starting forward direction. A
 * CameraNoiseAndShake component on the same object supplies per-frame offsets that the states add
 * on top of the positions they compute.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public partial class CombatDebugCamera : MonoBehaviour
{
    /// <summary>
    /// State machine bound to this component; every public Go/Start method below switches states
    /// through it.
    /// </summary>
    public FSM Fsm { get; private set; }
    [SerializeField] public IntroState introState = new IntroState();
    [SerializeField] public CombatState combatState = new CombatState();
    [SerializeField] public ShowingResultsState showingResultsState = new ShowingResultsState();
    [SerializeField] public ShowingChestState showingChestState = new ShowingChestState();
    [SerializeField] public ChooseFightersState chooseFightersState = new ChooseFightersState();
    [SerializeField] public ApplySkillState applySkillState = new ApplySkillState();
    /// <summary>
    /// Cached in Awake and read every frame by the choose-fighters and combat states, so the
    /// component must sit on the same GameObject.
    /// </summary>
    public CameraNoiseAndShake noiseAndShake { get; private set; }
    private void Awake()
    {
        Fsm = FSM.CreateFSM(this);
        // All six states are registered here; a state missing from this array cannot be switched
        // to by the methods below.
        Fsm.AddFSMState(new FSM.FSMState[] { introState, combatState, showingResultsState, showingChestState, chooseFightersState, applySkillState });
        noiseAndShake = GetComponent<CameraNoiseAndShake>();
        // The camera starts in the choose-fighters state, which holds the position it has on entry
        // and only adds noise to it.
        Fsm.ChangeState(chooseFightersState);
    }
    /// <summary>
    /// Used as the tag given to the anchor object the intro creates, so a tag with this name must
    /// exist in the project.
    /// </summary>
    public static string INTRO_CAMERA_ANCHOR_NAME = "IntroCameraAnchor";
    void Start()
    {
        // Each turn step hands its target to the combat state, which follows it when
        // followCurrentStepTarget is set.
        TurnsManager.OnTurnStepStarts += HandleOnTurnStepStarts;
    }

    private void OnDisable()
    {
        TurnsManager.OnTurnStepStarts -= HandleOnTurnStepStarts;
    }

    void OnDestroy()
    {
        // Clears the record of dead fighters so no FighterDeathContainer outlives the camera.
        if (combatState != null)
        {
            combatState.deadFighters.Clear();
        }
    }

    /// <summary>
    /// Passes the intro under the "MatchIntro" key; the returned introTime is the length of the
    /// intro camera move.
    /// </summary>
    public float StartIntro(MatchIntro _intro)
    {
        Fsm.ChangeState(introState, new Hashtable { { "MatchIntro", _intro } });
        return introState.introTime;
    }

    /// <summary>
    /// The "ResetForNewRound" flag makes IntroState tween back to the pose it stored in Init
    /// instead of running an intro.
    /// </summary>
    public float ResetForNewRound()
    {
        Fsm.ChangeState(introState, new Hashtable { { "ResetForNewRound", true } });
        return introState.introTimeForNewRound;
    }

    public float GoToShowingResultsState()
    {
        Fsm.ChangeState(showingResultsState);
        return showingResultsState.animationTime;
    }

    /// <summary>
    /// The flag picks between the single-chest and multi-chest anchor tags in ShowingChestState.
    /// </summary>
    public float GoToShowingChestState(bool _multiChests)
    {
        Fsm.ChangeState(showingChestState, new Hashtable { { "MultiChests", _multiChests } });
        return showingChestState.animationTime;
    }

    void HandleOnTurnStepStarts(ITurnTarget _target)
    {
        // The turn target is reached through its GameObject's transform, so a target without a
        // GameObject cannot be followed.
        combatState.target = _target.GetGameObject().transform;
    }

    float GetForwardDistanceToFloor()
    {
        float distanceForward;
        float height = transform.position.y;
        // Slant distance from the camera down to the y = 0 plane along its pitch: at height 10 and
        // a pitch of 60 degrees, 10 / cos(60°) = 20.
        distanceForward = height / Mathf.Cos(transform.rotation.eulerAngles.x * Mathf.Deg2Rad);
        return distanceForward;
    }

    public void GoToCombat()
    {
        Fsm.ChangeState(combatState);
    }

    public void GoToApplySkill()
    {
        Fsm.ChangeState(applySkillState);
    }

    #region States

    // Camera intro. Moves camera smoothly towards initial position in the scene.
    [Serializable]
    public partial class IntroState : FSM.FSMState
    {
        /// <summary>
        /// Set on Enter when an intro was supplied; Exit only undoes the intro setup while this is
        /// true.
        /// </summary>
        public bool hasIntro;
        public Vector3 initialPosition;
        public Vector3 initialRotation;
        public MatchIntro intro;
        /// <summary>
        /// Length of the intro move, returned by StartIntro; introTimeForNewRound is the matching
        /// length for a new-round reset.
        /// </summary>
        public float introTime;
        public float introTimeForNewRound;
        private CombatDebugCamera myOwner;
        /// <summary>
        /// Pose captured once in Init, so every new-round reset returns to where the camera stood
        /// when the state was initialised.
        /// </summary>
        public Vector3 originalPosition;
        public Vector3 originalRotation;

        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatDebugCamera;
            originalPosition = myOwner.transform.position;
            originalRotation = myOwner.transform.eulerAngles;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // A Hashtable returns null for a missing key, so entering without "MatchIntro" leaves
            // intro null and takes the plain tween path.
            intro = _parameters["MatchIntro"] as MatchIntro;
            hasIntro = intro != null;

            bool resetForNewRound = false;
            if (_parameters.ContainsKey("ResetForNewRound"))
            {
                resetForNewRound = (bool)_parameters["ResetForNewRound"];
            }

            if (resetForNewRound)
            {
                // Position and rotation ease back over the same duration; only the rotation tween
                // carries the completion callback, which moves on to chooseFightersState.
                DOTween.To(() => { return myOwner.transform.position; }, x => myOwner.transform.position = x, originalPosition, introTimeForNewRound).SetEase(Ease.OutQuart);
                myOwner.transform.DORotate(originalRotation, introTimeForNewRound).SetEase(Ease.OutQuart).OnComplete(delegate { ChangeState(myOwner.chooseFightersState); });
            }
            else
            {
                if (intro == null)
                {
                    // From() makes these tweens start at initialPosition and initialRotation and
                    // animate back to the camera's current pose, so the scene pose is where it
                    // ends.
                    DOTween.To(() => { return myOwner.transform.position; }, x => myOwner.transform.position = x, initialPosition, introTime).From().SetEase(Ease.OutQuart);
                    DOTween.To(() => { return myOwner.transform.eulerAngles; }, x => myOwner.transform.eulerAngles = x, initialRotation, introTime).From().SetEase(Ease.OutQuart).OnComplete(delegate { ChangeState(myOwner.chooseFightersState); });
                }
                else
                {
                    //Select Anchor position
                    Transform anchor = new GameObject("Camera Intro Anchor").transform;
                    if (anchor != null)
                    {
                        // The new anchor takes the intro tag so it can be located by that tag.
                        anchor.tag = INTRO_CAMERA_ANCHOR_NAME;
                    }
                    else
                    {
                        return;
                    }

                    // With worldPositionStays false the camera keeps its local values under the
                    // anchor, so the animation below controls its pose relative to the anchor.
                    myOwner.transform.SetParent(anchor, false);

                    // Noise is switched off so its offsets do not fight the animated pose; the
                    // animator controller comes from the supplied MatchIntro.
                    Animator animator = Camera.main.gameObject.AddComponent<Animator>();
                    myOwner.GetComponent<CameraNoiseAndShake>().enabled = false;
                    animator.runtimeAnimatorController = intro.cameraController;
                }
            }
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);

            // Restores noise, removes the Animator and detaches the camera from the anchor, then
            // clears the flag so a later Exit does nothing.
            if (hasIntro)
            {
                myOwner.GetComponent<CameraNoiseAndShake>().enabled = true;
                Destroy(myOwner.GetComponent<Animator>());
                myOwner.transform.parent = null;
                hasIntro = false;
            }
        }
    }

    // Camera update all times.
    [Serializable]
    public partial class CombatState : FSM.FSMState
    {
        /// <summary>
        /// One container per fighter first seen dead; it times how long that fighter stays in
        /// framing before being dropped.
        /// </summary>
        public System.Collections.Generic.List<FighterDeathContainer> deadFighters = new System.Collections.Generic.List<FighterDeathContainer>();
        /// <summary>
        /// Extra world point framed with the fighters while includeExtraPosition is true; set
        /// through SetPointToIncludeInCamera.
        /// </summary>
        public Vector3 extraPositionToIncludeInCamera;
        public bool followCurrentStepTarget;
        public bool includeExtraPosition;
        public Vector3 initialForward;
        public float maxCameraZoom;
        public float maxDistanceBetweenFighters;
        public float maxMarginX;
        public float maxMarginY;
        public bool memorableDeath;
        public float minCameraDistance;
        public float minCameraZoom;
        public float minMarginX;
        public float minMarginY;
        public float minZPosition;
        public bool move;
        public Camera myCamera;
        private CombatDebugCamera myOwner;
        /// <summary>
        /// Screen-space positions rebuilt on every GetFightersCenter call; the list is reused to
        /// avoid a new allocation each frame.
        /// </summary>
        public System.Collections.Generic.List<Vector2> positionsToIncludeInCamera = new System.Collections.Generic.List<Vector2>();
        public bool rotate;
        public Transform target;
        public int xRange;
        public float zoomForAspectRation;
        /// <summary>
        /// Noise added last frame, subtracted before smoothing; it is reset to zero whenever the
        /// position is set from elsewhere.
        /// </summary>
        private Vector3 lastNoiseAndShake;

        public Vector3 InitialPosition { get; private set; }
        public Quaternion InitialRotation { get; private set; }

        public override void Init()
        {
            base.Init();

            // Caches the starting pose and forward direction; initialForward stays fixed, so the
            // camera always backs away along its original view direction.
            myOwner = owner as CombatDebugCamera;
            myCamera = myOwner.GetComponent<Camera>();

            InitialPosition = myOwner.transform.position;
            InitialRotation = myOwner.transform.rotation;
            initialForward = myOwner.transform.forward;

            // Aspect 1.33 maps to 0 and 1.777 to 1, giving maxCameraZoom and minCameraZoom
            // respectively; an aspect of about 1.555 gives roughly the midpoint of the two.
            zoomForAspectRation = Mathf.InverseLerp(1.33f, 1.777f, (float)Screen.width / Screen.height);
            zoomForAspectRation = Mathf.Lerp(maxCameraZoom, minCameraZoom, zoomForAspectRation);
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            // Lets existing noise continue and starts the subtraction from zero so no stale offset
            // is removed on the first frame.
            myOwner.noiseAndShake.StopNoise(false);
            lastNoiseAndShake = Vector3.zero;
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            // While a memorable-death shot is active the fixed pose set by MemorableDeathCamera is
            // left untouched.
            if (memorableDeath)
            {
                return;
            }

            // Following is impossible without a target, so the whole update, rotation included, is
            // skipped until a turn step supplies one.
            if (target == null && followCurrentStepTarget)
            {
                return;
            }

            Vector3 destination = Vector3.zero;
            Transform cameraTransform = myOwner.transform;

            if (move)
            {
                // Recomputed each frame only in the editor so that resizing the Game view is
                // picked up.
                if (Application.isEditor)
                {
                    zoomForAspectRation = Mathf.InverseLerp(1.33f, 1.777f, (float)Screen.width / Screen.height);
                    zoomForAspectRation = Mathf.Lerp(maxCameraZoom, minCameraZoom, zoomForAspectRation);
                }

                // Must run before the next line because it refreshes maxDistanceBetweenFighters,
                // which sets the zoom.
                Vector3 center = GetFightersCenter();
                // A wider squared screen extent pushes the distance from minCameraDistance toward
                // zoomForAspectRation; once the ratio reaches 1 the distance stays at
                // zoomForAspectRation.
                float distanceForward = Mathf.Lerp(minCameraDistance, zoomForAspectRation, Mathf.Clamp01(maxDistanceBetweenFighters / 880728f));

                if (followCurrentStepTarget)
                {
                    destination = target.position - (initialForward * distanceForward);
                }
                else
                {
                    destination = center - (initialForward * distanceForward);
                }

                Vector3 noiseAndShake = myOwner.noiseAndShake.GetCurrentNoiseAndShake();
                // The camera may not move below minZPosition on z nor beyond xRange on either side
                // of x = 0.
                destination.z = Mathf.Clamp(destination.z, minZPosition, float.MaxValue);
                destination.x = Mathf.Clamp(destination.x, -xRange, +xRange);
                // Lerp with Time.deltaTime closes a frame-rate dependent fraction of the gap each
                // frame. Last frame's noise is removed before smoothing and the new noise is added
                // on top, so the shake does not accumulate into the position.
                Vector3 basePosition = cameraTransform.position - lastNoiseAndShake;
                cameraTransform.position = Vector3.Lerp(basePosition, destination, Time.deltaTime) + noiseAndShake;
                lastNoiseAndShake = noiseAndShake;
            }

            if (rotate)
            {
                if (followCurrentStepTarget)
                {
                    destination = target.position;
                }
                else
                {
                    destination = GetFightersCenter();
                }

                // Rotation eases toward looking at the same target or fighter centre the position
                // uses, closing a Time.deltaTime fraction of the angle each frame.
                Quaternion finalRotation = Quaternion.LookRotation(destination - cameraTransform.position);
                cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, finalRotation, Time.deltaTime);
            }
        }

        public Vector3 GetFightersCenter()
        {
            // Returns the floor point under the centre of the fighters' screen bounds and, as a
            // side effect, updates maxDistanceBetweenFighters and deadFighters.
            positionsToIncludeInCamera.Clear();

            AbstractFighter[] fighters = CombatManager.Instance.GetFighters();
            for (int i = 0; i < fighters.Length; i++)
            {
                // Living fighters and fighters dead for under DEATH_DELAY seconds stay in framing,
                // so the camera does not snap away the moment one dies.
                bool fighterNeedsCameraIgnore = false;
                if (fighters[i].IsDead())
                {
                    bool deadFighterAlreadyIncluded = false;
                    // Search if the fighter was added to the death fighters list before to add a decay for the inclusion of it
                    for (int j = 0; j < deadFighters.Count; j++)
                    {
                        if (deadFighters[j].m_fighter != null && deadFighters[j].m_fighter == fighters[i])
                        {
                            deadFighterAlreadyIncluded = true;
                            fighterNeedsCameraIgnore = deadFighters[j].ShouldCameraIgnore();
                            break;
                        }
                    }

                    // The first time a fighter is seen dead it gets a container and stays in
                    // framing this frame.
                    if (!deadFighterAlreadyIncluded)
                    {
                        deadFighters.Add(new FighterDeathContainer(fighters[i]));
                    }
                }

                if (fighterNeedsCameraIgnore)
                {
                    continue;
                }

                // Only the x and y screen coordinates are kept; depth is discarded for the bounds.
                Vector2 fighterScreenPos = myCamera.WorldToScreenPoint(fighters[i].transform.position);
                positionsToIncludeInCamera.Add(fighterScreenPos);
            }

            if (includeExtraPosition)
            {
                Vector2 extraPosition = myCamera.WorldToScreenPoint(extraPositionToIncludeInCamera);
                positionsToIncludeInCamera.Add(extraPosition);
            }

            // Start at the opposite extremes so the first position sets every bound; with no
            // positions at all the bounds stay at these extremes.
            float maxX = float.MinValue;
            float minX = float.MaxValue;
            float maxY = float.MinValue;
            float minY = float.MaxValue;
            foreach (Vector2 currentPos in positionsToIncludeInCamera)
            {
                if (currentPos.x > maxX)
                {
                    maxX = currentPos.x;
                }

                if (currentPos.x < minX)
                {
                    minX = currentPos.x;
                }

                if (currentPos.y > maxY)
                {
                    maxY = currentPos.y;
                }

                if (currentPos.y < minY)
                {
                    minY = currentPos.y;
                }
            }

            // Margins pad the box asymmetrically: the min margins widen its lower-left corner and
            // the max margins its upper-right.
            Vector2 boxMin = new Vector2(minX - minMarginX, minY - minMarginY);
            Vector2 boxMax = new Vector2(maxX + maxMarginX, maxY + maxMarginY);
            Vector2 fightersScreenCenter = (boxMax + boxMin) / 2f;
            // Squared length of the padded box diagonal in pixels, not a world distance;
            // LateUpdate turns it into zoom.
            maxDistanceBetweenFighters = (boxMax - boxMin).sqrMagnitude;
            Ray ray = myCamera.ScreenPointToRay(fightersScreenCenter);
            RaycastHit hit = new RaycastHit();
            // Only the Floor layer is hit; when the ray misses, the method returns the world
            // origin.
            if (Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("Floor")))
            {
                return hit.point;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Places the camera 10 units above and 11 units toward negative z from the midpoint of the
        /// two fighters, looking at a point 2 units above it.
        /// </summary>
        public void MemorableDeathCamera(AbstractFighter _attacker, AbstractFighter _target)
        {
            memorableDeath = true;
            // The position is set directly here, so last frame's noise must not be subtracted on
            // the next update.
            lastNoiseAndShake = Vector3.zero;
            Vector3 center = (_attacker.MyTransform.position + _target.MyTransform.position) / 2f;

            Transform cameraTransform = myOwner.transform;
            cameraTransform.position = (center + Vector3.up * 10f) + (Vector3.forward * -11f);
            cameraTransform.LookAt(center + Vector3.up * 2f);
            // The freeze ends when the attacker's animation reports its hit, through the callback
            // registered on its AnimationNotifier.
            _attacker.GetComponent<AnimationNotifier>().RegistreHitCallback(new System.Action(delegate { memorableDeath = false; }));
        }

        public void SetPointToIncludeInCamera(Vector3 _point, bool _toggle = true)
        {
            // Passing false stops framing the extra point; the point is stored either way.
            includeExtraPosition = _toggle;
            extraPositionToIncludeInCamera = _point;
        }
    }

    [Serializable]
    public partial class ChooseFightersState : FSM.FSMState
    {
        private CombatDebugCamera myOwner;
        public Vector3 originalPosition;

        public ChooseFightersState()
        {
        }

        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatDebugCamera;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            // Stored on each entry, so the camera holds whatever position it had when the state
            // began.
            originalPosition = myOwner.transform.position;
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
            Vector3 noiseAndShake = myOwner.noiseAndShake.GetCurrentNoiseAndShake();
            // Noise is added to the stored position each frame rather than accumulated, so the
            // camera never drifts.
            myOwner.transform.position = originalPosition + noiseAndShake;
        }
    }

    [Serializable]
    public partial class ShowingResultsState : FSM.FSMState
    {
        public float animationTime;
        public Transform cameraLookAt;
        public string cameraLookAtAnchorTag;
        public Transform cameraPosition;
        public string cameraPositionAnchorTag;
        private CombatDebugCamera myOwner;

        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatDebugCamera;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            //Select Anchor position
            GameObject animationAnchor = GameObject.FindGameObjectWithTag(cameraPositionAnchorTag);
            GameObject lookAtAnchor = GameObject.FindGameObjectWithTag(cameraLookAtAnchorTag);
            // If either anchor tag finds no object, the state leaves the camera where it is and
            // does nothing further.
            if (animationAnchor != null && lookAtAnchor != null)
            {
                cameraPosition = animationAnchor.transform;
            }
            else
            {
                return;
            }
            cameraLookAt = lookAtAnchor.transform;
            Transform camTransform = myOwner.transform;
            float time = animationTime;
            Sequence sequence = DOTween.Sequence();

            // Only position is tweened; rotation follows the look-at anchor in Update.
            sequence.Append(camTransform.DOMove(cameraPosition.position, time));
            sequence.Play();
            // A zero duration snaps position and rotation at once, since Update only turns the
            // camera while animationTime is positive.
            if (animationTime == 0)
            {
                camTransform.position = cameraPosition.position;
                Quaternion rotation = Quaternion.LookRotation(cameraLookAt.position - camTransform.position, Vector3.up);
                camTransform.rotation = rotation;
            }
        }

        public override void Exit(FSM.FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        public override void Update()
        {
            base.Update();
            if (cameraLookAt != null && animationTime > 0)
            {
                Transform cameraTransform = myOwner.transform;
                Quaternion rotation = Quaternion.LookRotation(cameraLookAt.position - cameraTransform.position, Vector3.up);
                // Closes five times Time.deltaTime of the rotation gap per frame, about 8% at 60
                // frames per second.
                cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, rotation, Time.deltaTime * 5f);
            }
        }

    }

    [Serializable]
    public partial class ShowingChestState : FSM.FSMState
    {
        public float animationTime;
        public Transform cameraPosition;
        public string chestCameraLookAtAnchorTag;
        public string chestCameraPositionAnchorTag;
        public float fovForMultiChests;
        public Transform lookAtTarget;
        public string multiChestsCameraLookAtAnchorTag;
        public string multiChestsCameraPositionAnchorTag;
        private CombatDebugCamera myOwner;

        public override void Init()
        {
            base.Init();
            myOwner = owner as CombatDebugCamera;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            GameObject animationAnchor = null;

            //Select Anchor position
            bool multiChests = _parameters.ContainsKey("MultiChests") && (bool)_parameters["MultiChests"];
            // Entering without the "MultiChests" key behaves as a single chest; the look-at anchor
            // for the chosen tag must exist.
            if (!multiChests)
            {
                animationAnchor = GameObject.FindGameObjectWithTag(chestCameraPositionAnchorTag);
                lookAtTarget = GameObject.FindGameObjectWithTag(chestCameraLookAtAnchorTag).transform;
            }
            else
            {
                animationAnchor = GameObject.FindGameObjectWithTag(multiChestsCameraPositionAnchorTag);
                lookAtTarget = GameObject.FindGameObjectWithTag(multiChestsCameraLookAtAnchorTag).transform;
            }

            // With no position anchor the camera does not move, but it still turns toward
            // lookAtTarget each frame.
            if (animationAnchor)
            {
                cameraPosition = animationAnchor.transform;
                Transform camTransform = myOwner.transform;

                Sequence sequence = DOTween.Sequence();
                sequence.Append(camTransform.DOMove(cameraPosition.position, animationTime));

                if (multiChests)
                {
                    // Append chains tweens, so the field-of-view change on Camera.main begins only
                    // after the move finishes.
                    sequence.Append(Camera.main.DOFieldOfView(fovForMultiChests, animationTime));
                }

                sequence.Play();

            }
        }

        public override void LateUpdate()
        {
            base.Update();
            // Turns toward the chest look-at anchor at five times Time.deltaTime of the angle per
            // frame.
            if (lookAtTarget != null)
            {
                Transform camTransform = myOwner.transform;
                Quaternion rotation = Quaternion.LookRotation(lookAtTarget.position - camTransform.position, Vector3.up);
                camTransform.rotation = Quaternion.Lerp(camTransform.rotation, rotation, Time.deltaTime * 5f);
            }
        }
    }

    [Serializable]
    public partial class ApplySkillState : FSM.FSMState
    {
        public Vector3 initialPosition;
        public Quaternion initialRotation;
        private CombatDebugCamera myOwner;
        public float smooth;

        public override void Init()
        {
            base.Init();
            // The return pose is captured once in Init, not on each entry.
            myOwner = owner as CombatDebugCamera;
            initialPosition = myOwner.transform.position;
            initialRotation = myOwner.transform.rotation;
        }

        public override void Update()
        {
            base.Update();
            Transform myTransform = myOwner.transform;
            // Each frame closes Time.deltaTime × smooth of the gap; with smooth 5 at 60 frames per
            // second that is about 8% per frame.
            myTransform.position = Vector3.Lerp(myTransform.position, initialPosition, Time.deltaTime * smooth);
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, initialRotation, Time.deltaTime * smooth);
        }
    }

    public partial class FighterDeathContainer
    {
        /// <summary>
        /// Seconds, on the unscaled clock, that a dead fighter stays in framing after first being
        /// seen dead.
        /// </summary>
        private static readonly float DEATH_DELAY = 1f;

        private float m_diedAt;
        public AbstractFighter m_fighter;

        public FighterDeathContainer(AbstractFighter _fighter)
        {
            m_fighter = _fighter;
            // Unscaled time keeps the delay independent of Time.timeScale; the clock starts at
            // first detection, not at the moment of death.
            m_diedAt = Time.unscaledTime;
        }

        public bool ShouldCameraIgnore()
        {
            float timeSinceDeath = Time.unscaledTime - m_diedAt;
            bool fighterHasBeenDead = false;
            // A destroyed fighter compares as null in Unity, so it is dropped from framing at
            // once.
            if (m_fighter)
            {
                fighterHasBeenDead = m_fighter.IsDead();
            }
            else
            {
                return true;
            }

            if (fighterHasBeenDead)
            {
                // With DEATH_DELAY at 1, a fighter first seen dead at 10.0 s is ignored from 11.0
                // s on; a fighter that is no longer dead is never ignored.
                bool ignored = timeSinceDeath >= DEATH_DELAY;
                return ignored;
            }

            return false;
        }
    }

    #endregion
}
