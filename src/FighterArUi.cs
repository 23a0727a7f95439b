/*
 * Controls the overlay on the AR fighter screen. InitState hides the capture button, the pose
 * controls and the tutorial. Each Show*Tutorial method shows a single tutorial step. TutorialEnd
 * reveals the capture button and pose controls, starting at the first pose. Button handlers are
 * attached in RunningState and detached in RunningStateExit, so clicks take effect only while
 * running. Pose clicks move poseIndex with wraparound and pass it to SetPose.
 */
using UnityEngine;using UnityEngine.UI;public partial class FighterArUi:ArUi{
	public RebornButton captureButton;
	public RebornButton nextPose;
	public RebornButton prevoiusPose;
	public GameObject poses;
	public Text poseIndexText;
	public Text totalPoses;
	public GameObject tutorial;
	public GameObject tutorialFirstStep;
	public GameObject tutorialSecondStep;
	public GameObject tutorialThirdStep;

	private ARFighterCustomSceneOperations arFighterCustomOperations;
	/// <summary>
	/// Zero-based; the label shows poseIndex + 1.
	/// </summary>
	public int poseIndex;

	public FighterArUi(){}public override void InitState(){base.InitState();
// The as cast gives null if the scene operations are of another type.
arFighterCustomOperations = arFsm.customSceneOperations as ARFighterCustomSceneOperations;
captureButton.gameObject.SetActive(false);
poses.SetActive(false);
tutorial.SetActive(false);}public override void RunningState(){base.RunningState();
captureButton.OnClickEvent += OnCaptureButtonClik;
nextPose.OnClickEvent += OnNextPoseButtonClick;
prevoiusPose.OnClickEvent += OnPreviousPoseButtonClick;}public override void RunningStateExit(){base.RunningStateExit();
captureButton.OnClickEvent -= OnCaptureButtonClik;
nextPose.OnClickEvent -= OnNextPoseButtonClick;
prevoiusPose.OnClickEvent -= OnPreviousPoseButtonClick;}public void TutorialEnd(){poseIndex = 0;
poseIndexText.text = "1";
captureButton.gameObject.SetActive(true);
poses.SetActive(true);
tutorial.SetActive(false);
totalPoses.text = arFighterCustomOperations.posesNames.Length.ToString();}public void ShowScaleTutorial(){tutorial.gameObject.SetActive(true);
tutorialFirstStep.SetActive(true);
tutorialSecondStep.SetActive(false);
tutorialThirdStep.SetActive(false);}public void ShowRotationTutorial(){tutorial.gameObject.SetActive(true);
tutorialSecondStep.SetActive(true);
tutorialFirstStep.SetActive(false);
tutorialThirdStep.SetActive(false);}public void ShowPositionTutorial(){tutorial.gameObject.SetActive(true);
tutorialThirdStep.SetActive(true);
tutorialFirstStep.SetActive(false);
tutorialSecondStep.SetActive(false);}void OnPreviousPoseButtonClick(GameObject _source){poseIndex--;
// Wraps below zero to the last pose: with 5 poses, 0 becomes 4, shown as 5.
if(poseIndex < 0)
poseIndex = arFighterCustomOperations.posesNames.Length - 1;
poseIndexText.text = (poseIndex + 1).ToString();
arFighterCustomOperations.SetPose(poseIndex);}void OnNextPoseButtonClick(GameObject _source){if(poseIndex == arFighterCustomOperations.posesNames.Length - 1)
poseIndex = -1;
poseIndex++;
poseIndexText.text = (poseIndex + 1).ToString();
arFighterCustomOperations.SetPose(poseIndex);}void OnCaptureButtonClik(GameObject _source){GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60f);
arFighterCustomOperations.ArFsm.arController.ToggleTouch(false);
arFighterCustomOperations.ShareImage();}}
