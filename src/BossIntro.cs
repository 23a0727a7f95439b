/*
 * Plays a boss camera intro. InitializeIntro saves the camera's state, finds the boss among the
 * enemy preset positions and tweens the camera from an offset toward the boss while fading in from
 * black. When the move tween completes, CameraAnimationEnds opens the boss presentation and then
 * shows a dialog after a delay. Only after that can a click start DelayedIntroEnds. That coroutine
 * fades to black, restores the camera and destroys this object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using DG.Tweening.Core;
using UnityEngine.UI;

public partial class BossIntro : MatchIntro
{
    public AbstractFighter boss;
    public BossPresentation bossPresentation;
    public Transform cameraAnchor;
    /// <summary>
    /// Set when the move tween completes; from then on Update drives the camera position itself.
    /// </summary>
    public bool cameraAnimationEnds;
    public CameraFade cameraFade;
    /// <summary>
    /// Set only once the dialog exists, so the click path never closes a dialog that was not
    /// created.
    /// </summary>
    public bool canQuit;
    public NewCombatHud combatHud;
    public string dialogKey;
    public DialogManager dialogManager;
    public Dialog dialogPrefab;
    public float finalFov;
    public Vector3 initialCameraPosition;
    public Quaternion initialCameraRotation;
    /// <summary>
    /// Start value of the intro zoom, unlike initiallCameraFov, which holds the camera's own FOV
    /// for restoring afterwards.
    /// </summary>
    public float initialFov;
    public float initiallCameraFov;
    /// <summary>
    /// Both offsets are in the boss's local space and are converted with TransformPoint.
    /// </summary>
    public Vector3 initialOffset;
    public float introTime;
    public float lookAtOffset;
    public Vector3 lookAtPosition;
    public Dialog newDialog;
    public CameraNoiseAndShake noiseAndShake;
    public Vector3 targetOffset;
    public Vector3 targetPosition;
    public Text touchToContinue;
    public Tween touchToContinueTweener;

    public override void InitializeIntro()
    {
        base.InitializeIntro();

        var mainCamera = Camera.main;

        //Save Fade and Shake scripts reference
        cameraFade = mainCamera.GetComponent<CameraFade>();
        noiseAndShake = mainCamera.GetComponent<CameraNoiseAndShake>();

        //Hud Reference
        combatHud = GameObject.FindGameObjectWithTag("HudCamera").GetComponent<NewCombatHud>();

        //Save camera initial values
        initialCameraPosition = mainCamera.transform.position;
        initialCameraRotation = mainCamera.transform.rotation;
        initiallCameraFov = mainCamera.fieldOfView;

        //Dialog Manager
        dialogManager = new DialogManager();

        //touchToContinue CanvasPresentation
        touchToContinue = Instantiate(touchToContinue);
        touchToContinue.transform.SetParent(combatHud.transform, false);
        touchToContinue.gameObject.SetActive(false);
        // Because of From, the alpha animates from 0 up to the text's current alpha, and yoyo
        // loops repeat it with no end until the tween is killed in IntroEnds.
        touchToContinueTweener = DOTween.ToAlpha(() => touchToContinue.color, x => touchToContinue.color = x, 0f, 1.5f)
            .SetLoops(-1, LoopType.Yoyo)
            .From();

        //Use Prediatec Fights
        var match = CombatManager.Instance.BaseMatch as CampaignMatch;
        // Only default-mode matches search for the boss here; otherwise boss keeps whatever value
        // it already had.
        if (match.mode == MatchMode.DEFAULT)
        {
            var mode = match.combatModeSO as DefaultCombatMode;

            //Get boss data
            for (int i = 0; i < mode.enemiesPreset.fighterPositions.Count; i++)
            {
                var currentFighterConf = mode.enemiesPreset.fighterPositions[i];
                if (currentFighterConf.isBoss)
                {
                    // Preset index i is reused as the index into the first round's fighter IDs,
                    // and only the first boss-flagged position is taken.
                    var fighterID = CombatManager.Instance.MatchSnapshot.enemyInfo.rounds[0].fightersIds[i];
                    boss = CombatManager.Instance.GetFighter(fighterID, false);
                    break;
                }
            }
        }

        //Set boss as camera anchor
        cameraAnchor = GameObject.FindGameObjectWithTag("IntroCameraAnchor").transform;
        cameraAnchor.transform.position = boss.transform.position;

        //Camera initial position and rotation
        var initialPosition = boss.transform.TransformPoint(initialOffset);

        // The camera aims lookAtOffset units below the boss's head point.
        lookAtPosition = boss.GetHeadPoint(false) + Vector3.down * lookAtOffset;
        targetPosition = boss.transform.TransformPoint(targetOffset);
        // The end rotation faces the look point from the target position, not from where the
        // camera starts.
        var targetRotation = Quaternion.LookRotation(lookAtPosition - targetPosition).eulerAngles;

        mainCamera.transform.position = initialPosition;
        var ease = Ease.InCubic;
        mainCamera.transform.DOMove(targetPosition, introTime).SetEase(ease).OnComplete(CameraAnimationEnds);
        mainCamera.transform.LookAt(lookAtPosition);
        // The camera starts facing the look point, rolled 10 degrees, so the rotation tween also
        // removes that roll over introTime.
        mainCamera.transform.Rotate(Vector3.forward * -10f, Space.Self);
        mainCamera.transform.DORotate(targetRotation, introTime, RotateMode.Fast).SetEase(ease);

        // The screen starts black and clears over 0.3 seconds.
        cameraFade.SetScreenOverlayColor(Color.black);
        cameraFade.StartFade(Color.clear, 0.3f);

        // The boss's IK keeps aiming at the camera until the target is cleared in
        // DelayedIntroEnds.
        boss.MyIk.SetTarget(mainCamera.transform, false);

        mainCamera.fieldOfView = initialFov;
        mainCamera.DOFieldOfView(finalFov, introTime).SetEase(Ease.Linear);

        Initialized();
    }

    private void Update()
    {
        if (!AlreadyInitialized) return;
        if (cameraAnimationEnds)
        {
            // Each frame moves the camera by 5 × deltaTime of the remaining distance to the shaken
            // target, which is about 8% per frame at 60 fps.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPosition + noiseAndShake.GetCurrentNoiseAndShake(), Time.deltaTime * 5f);
        }

        if (canQuit && Input.GetMouseButtonDown(0))
        {
            StartCoroutine(DelayedIntroEnds(0.3f, 0.3f));
            // Disabling stops Update from starting a second coroutine, but the running coroutine
            // continues.
            enabled = false;
        }
    }

    void CameraAnimationEnds()
    {
        noiseAndShake.enabled = true;
        bossPresentation = combatHud.OpenBossPresentation(boss.GetFighterName());
        cameraAnimationEnds = true;
        
         StartCoroutine(DelayedShowDialog());
    }

    IEnumerator DelayedShowDialog()
    {
        boss.AddedToArenaCelebration();
        yield return new WaitForSeconds(1.5f);

        //Show Dialog
        newDialog = dialogManager.ShowDialog(boss.GetHead(), dialogPrefab, 150f, true, Dialog.DialogPosition.UP);
        newDialog.GetComponent<CombatDialogContainer>().Init(dialogKey);

        //Show touchToContinue CanvasPresentation
        touchToContinue.gameObject.SetActive(true);

        canQuit = true;
    }

    IEnumerator DelayedIntroEnds(float _delay, float _fadeInTime)
    {
        newDialog.Close();
        bossPresentation.Close();

        // With the 0.3 and 0.3 arguments, this waits 0.3 s, fades to black over 0.3 s, then clears
        // over 0.15 s.
        yield return new WaitForSeconds(_delay);

        cameraFade.StartFade(Color.black, _fadeInTime);
        yield return new WaitForSeconds(_fadeInTime);

        // The camera is reset while the screen is fully black, which hides the jump.
        boss.MyIk.SetTarget(null, false);

        IntroEnds();

        cameraFade.StartFade(Color.clear, _fadeInTime / 2);

        Destroy(this.gameObject);
    }

    protected override void IntroEnds()
    {
        var mainCamera = Camera.main;
        mainCamera.transform.position = initialCameraPosition;
        mainCamera.transform.rotation = initialCameraRotation;
        mainCamera.fieldOfView = initiallCameraFov;

        // The looping tween is killed before its text object is destroyed, so it stops writing to
        // that object.
        touchToContinueTweener.Kill();
        Destroy(touchToContinue.gameObject);

        base.IntroEnds();
    }
}
