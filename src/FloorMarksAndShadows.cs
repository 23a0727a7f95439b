/*
 * Follows a character's two foot bones every late frame and asks a shared
 * FighterFloorMarksController to place a floor mark when a foot drops below a height limit while
 * its forward axis is within verticalAnlgeRange degrees of the character's up axis. It also keeps
 * blob shadows pinned to ground level under each foot and the hips. Initialize must run before any
 * of this: it picks bone names and the height limit, finds the bones and the controller, and
 * clones the shadow prefab. Foot contacts and entering the fighter's pushed state both raise
 * OnStep, and the Toggle and fade methods show, hide or animate the shadows' alpha.
 */
#pragma warning disable 0168

using UnityEngine;

using System.Collections;

using static FSM;



public partial class FloorMarksAndShadows : MonoBehaviour

{
    public GameObject blobShadow;
    public GameObject blobShadowLeft;
    public Renderer blobShadowLeftRenderer;
    public GameObject blobShadowRight;
    public Renderer blobShadowRightRenderer;
    public float blobshadowScale;
    public bool delayedEnabled;
    public Coroutine fadeCoroutine;
    public AbstractFighter fighter;
    public float footStepSize;
    public Transform hips;
    public bool isCityNPC;
    public float lastTimeAudioPlay;
    public Transform leftFoot;
    public bool leftFootAlreadyHit;
    public FighterFloorMarksController marksController;
    public Material originalSharedMaterial;
    public GameObject pelvisShadow;
    public Renderer pelvisShadowRenderer;
    public Transform rightFoot;
    public bool rightFootAlreadyHit;
    public float verticalAnlgeRange;
    public float verticalLimitToUse;


	public event System.Action OnStep;



	void OnEnable()

	{



		// delayedEnabled makes LateUpdate skip everything for 0.1 seconds after each enable.
		StartCoroutine(DelayedEnable());

	

        // fighter is only assigned by Initialize, and only when there is no CityNPC component, so
        // city NPCs never subscribe here.
        if (fighter != null)

        {

            fighter.Fsm.OnStateChange += HandleOnStateChange;

        }

	}



	IEnumerator DelayedEnable()

	{

		delayedEnabled = true;

		yield return new WaitForSeconds(0.1f);

		// Unity's overloaded equality treats a destroyed component as null, so the flag is not
		// written after destruction.
		if(this != null)

			delayedEnabled = false;

	}



	void OnDisable()

	{

		if(fighter != null) 

		{

			fighter.Fsm.OnStateChange -= HandleOnStateChange;

		}

	}



	public void Initialize()

	{

		string toes_name = "L_Toes";
		string toes_name_R = "R_Toes";

		// Toe bones get a 0.1 world-unit height limit; city NPCs track the higher foot bones with
		// 0.27.
		verticalLimitToUse = 0.1f;

		if (this.GetComponent<CityNPC>() != null) 
		{

			toes_name = "L_Foot";
			toes_name_R = "R_Foot";

			verticalLimitToUse = 0.27f;

			isCityNPC = true;

		}
		else
		{

			fighter = this.GetComponent<AbstractFighter>();

			fighter.Fsm.OnStateChange += HandleOnStateChange;

			isCityNPC = false;

		}



		// The search stops once both bones are found; if a name is absent that bone stays null and
		// LateUpdate does nothing.
		foreach (Transform item in this.GetComponentsInChildren<Transform>())

		{

			if (item.name.Equals(toes_name))

				leftFoot = item;

			if (item.name.Equals(toes_name_R))

				rightFoot = item;

			if (leftFoot != null && rightFoot != null)
				break;

		}



		// With no controller the component disables itself, but the rest of Initialize still runs.
		marksController = FindObjectOfType<FighterFloorMarksController>();

		if(marksController == null)

			enabled = false;



		// Clones are only made when no left shadow exists yet. Each clone is scaled by
		// blobshadowScale, e.g. prefab scale 1 times 0.5 gives 0.5, then moved to its foot and
		// given a local y of 0, which puts it on this object's ground plane.
		if(blobShadowLeft == null && blobShadow != null)

		{



			blobShadowLeft = Instantiate(blobShadow);

			blobShadowLeft.transform.parent = transform;

			blobShadowLeft.transform.localScale = blobShadowLeft.transform.localScale * blobshadowScale;



			blobShadowRight = Instantiate(blobShadow);

			blobShadowRight.transform.parent = transform;

			blobShadowRight.transform.localScale = blobShadowRight.transform.localScale * blobshadowScale;



			blobShadowLeft.transform.position = leftFoot.position;

			Vector3 pos = blobShadowLeft.transform.localPosition;

			pos.y = 0f;

			blobShadowLeft.transform.localPosition = pos;



			blobShadowRight.transform.position = rightFoot.position;

			pos = blobShadowRight.transform.localPosition;

			pos.y = 0f;

			blobShadowRight.transform.localPosition = pos;

		}



		// hips is the root bone of the first SkinnedMeshRenderer found in the children.
		if(pelvisShadow != null)

			hips = GetComponentInChildren<SkinnedMeshRenderer>().rootBone;



		if(blobShadowLeft != null)

			originalSharedMaterial = blobShadowLeft.GetComponent<Renderer>().sharedMaterial;



		// Running LateUpdate once places the shadows right away instead of a frame later.
		LateUpdate();

	}

	private void LateUpdate()

	{

		if(leftFoot == null) return;

		if(rightFoot == null) return;

		if(delayedEnabled) return;

		if(transform == null) return;



		// leftFootAlreadyHit latches, so one contact gives at most one mark; it clears only when
		// the foot rises back above the limit.
		if (leftFoot.position.y < verticalLimitToUse)

		{



			float leftHeelAngle = Vector3.Angle(leftFoot.forward, transform.up);



			if (leftFootAlreadyHit == false && leftHeelAngle < verticalAnlgeRange)

			{



				Vector3 _final;

				if (isCityNPC)

				{

					_final = transform.forward;

				}

				else

				{

					// The mark's direction is the bone's negative right axis flattened to
					// horizontal; city NPCs use the character's forward instead.
					_final = -leftFoot.right;

					_final.y = 0f;

				}

				// The mark point sits 0.075 units below the bone.
				FootStep(leftFoot.position - Vector3.up * 0.075f, _final);

				leftFootAlreadyHit = true;

			}

		}else leftFootAlreadyHit = false;



		//---- right ----



		if (rightFoot.position.y < verticalLimitToUse)

		{





			// Same contact test and latch as the left foot.
			float rightHeelAngle = Vector3.Angle(rightFoot.forward, transform.up);



			if (rightFootAlreadyHit == false && rightHeelAngle < verticalAnlgeRange)

			{



				Vector3 _final;

				if (isCityNPC)

				{

					_final = transform.forward;

				}

				else

				{

					_final = -rightFoot.right;

					_final.y = 0f;

				}



				FootStep(rightFoot.position - Vector3.up * 0.075f, _final);

				rightFootAlreadyHit = true;

			}

		}else rightFootAlreadyHit = false;



		if (pelvisShadow != null && hips != null)

		{

			// The pelvis shadow follows the hips horizontally and stays at local y 0.
			pelvisShadow.transform.position = hips.position;



			Vector3 pos = pelvisShadow.transform.localPosition;

			pos.y = 0f;

			pelvisShadow.transform.localPosition = pos;

		}



		if(blobShadowLeft == null) return;



		blobShadowLeft.transform.position = leftFoot.position;

		Vector3 vpos = blobShadowLeft.transform.localPosition;

		vpos.y = 0f;

		blobShadowLeft.transform.localPosition = vpos;



		if(blobShadowRight == null) return;



		blobShadowRight.transform.position = rightFoot.position;

		vpos = blobShadowRight.transform.localPosition;

		vpos.y = 0f;

		blobShadowRight.transform.localPosition = vpos;

	}



	private void FootStep(Vector3 _point, Vector3 _footForward)

	{

        // The 0.35 second cooldown is shared by both feet. If a left step is recorded at 1.0 s, a
        // right contact at 1.2 s is dropped, yet LateUpdate still latches rightFootAlreadyHit, so
        // that contact never produces a mark.
        if (Time.timeSinceLevelLoad > lastTimeAudioPlay + 0.35f)
        {
            lastTimeAudioPlay = Time.timeSinceLevelLoad;

            marksController.SetStep(_point, _footForward, footStepSize);
            if (OnStep != null)
                OnStep();
        }
	}



	private void HandleOnStateChange(FSMState _oldState, FSMState _newState)

	{

        // Entering the pushed state spawns the controller's push-marks prefab with its colour and
        // raises OnStep without the step cooldown.
        if (_newState == fighter.pushedState)
        {
            GameObject pushmarks = Instantiate(marksController.pushMarks);
            pushmarks.GetComponent<PushMarks>().Initialize(transform, fighter, marksController.pushMarksColor);

            if (OnStep != null)
                OnStep();
        }

	}



	public void Toggle(bool _option)

	{

		// Disabling stops LateUpdate, so marks and shadow tracking stop. The renderers are looked
		// up again first, so shadows cloned by Initialize are included.
		enabled = _option;



		CacheRenderers();



		if(pelvisShadowRenderer != null)

			pelvisShadowRenderer.gameObject.SetActive(_option);

		if(blobShadowLeftRenderer != null)
			blobShadowLeftRenderer.gameObject.SetActive(_option);

		if(blobShadowRightRenderer != null)
			blobShadowRightRenderer.gameObject.SetActive(_option);

	}



	public void FadeOutShadows()

	{

		if(fadeCoroutine != null)

		{

			StopCoroutine(fadeCoroutine);

		}



		CacheRenderers();



		// Fading needs both foot shadow renderers; the pelvis shadow is optional.
		if(blobShadowLeftRenderer == null || blobShadowRightRenderer == null) return;
		fadeCoroutine = StartCoroutine(FadeShadows(0f, false));

	}



	public void FadeInShadows()

	{

		if(fadeCoroutine != null)

		{

			StopCoroutine(fadeCoroutine);

		}



		CacheRenderers();



		if(blobShadowLeftRenderer == null || blobShadowRightRenderer == null) return;
		// Fade-in keeps the current RGB, forces alpha to 0, then rises toward the alpha of the
		// material captured in Initialize.
		Color _alphaZero = blobShadowRightRenderer.material.color;

		_alphaZero.a = 0f;



		blobShadowLeftRenderer.material.color = _alphaZero;

		blobShadowRightRenderer.material.color = _alphaZero;

		if(pelvisShadowRenderer != null)

			pelvisShadowRenderer.material.color = _alphaZero;



		fadeCoroutine = StartCoroutine(FadeShadows(originalSharedMaterial.color.a, true));

	}



	private void CacheRenderers()

	{

		if(pelvisShadow != null)

			pelvisShadowRenderer = pelvisShadow.GetComponent<Renderer>();

		blobShadowLeftRenderer = blobShadowLeft != null ? blobShadowLeft.GetComponent<Renderer>() : null;

		blobShadowRightRenderer = blobShadowRight != null ? blobShadowRight.GetComponent<Renderer>() : null;

	}



	private IEnumerator FadeShadows(float _target, bool _toOriginal)

	{

		// Each pass waits for the end of the frame and moves the colour toward the target by
		// deltaTime times 0.5. At 60 fps that is about 0.0083 per frame, so fading from alpha 0.5
		// to within 0.02 of 0 takes about 58 frames.
		yield return new WaitForEndOfFrame();



		Color _targetColor = blobShadowRightRenderer.material.color;

		_targetColor.a = _target;



		Color _nextColor = (Color) Vector4.MoveTowards(blobShadowRightRenderer.material.color, _targetColor, Time.deltaTime * .5f);



		if(Mathf.Abs(blobShadowRightRenderer.material.color.a - _target) > .02f)

		{

			if(pelvisShadowRenderer != null)

				pelvisShadowRenderer.material.color = _nextColor;

			blobShadowRightRenderer.material.color = _nextColor;

			blobShadowLeftRenderer.material.color = _nextColor;



			// The next pass is stored in fadeCoroutine so a later fade call can stop the chain.
			fadeCoroutine = StartCoroutine(FadeShadows(_target, _toOriginal));

		}

		else if(_toOriginal == true)

		{

			// When a fade-in finishes, the renderers return to the original shared material,
			// replacing the per-renderer copies that reading .material created. A finished
			// fade-out leaves those faded copies in place.
			blobShadowRightRenderer.sharedMaterial = originalSharedMaterial;

			blobShadowLeftRenderer.sharedMaterial = originalSharedMaterial;

			if(pelvisShadowRenderer != null)

				pelvisShadowRenderer.sharedMaterial = originalSharedMaterial;

		}

	}

}
