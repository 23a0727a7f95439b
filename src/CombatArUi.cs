/*
 * Extends the AR panel with the combat flow. In running state it shows a go-to-combat button and,
 * if recording is available, a record button. Pressing go-to-combat starts combat through the HUD
 * and the scene operations, relabels the back button as surrender, and hides it until
 * CombatManager raises OnCombatStarted. During the combat state the back button surrenders.
 * Outside that state it stops AR and discards any recording in progress. The tutorial methods show
 * one tutorial group and hide the others along with the combat controls.
 */
using DG.Tweening;
using UnityEngine;

public partial class CombatArUi : ArUi
{
    private const string SURRENDER_KEY = "_SURRENDER";

    public RebornButton toCombatButton;
    public RebornButton recordCombatButton;
    /// <summary>Label of the back button, which surrenders during an AR combat.</summary>
    public CustomLocalization backButtonLocalization;
    public GameObject arPositionTutorialParent;
    public GameObject arScaleTutorialParent;

    /// <summary>
    /// Read once in Awake. RunningState uses it to decide whether the record button appears.
    /// </summary>
    private bool recordVideoIsAvailable;

    protected override void Awake()
    {
        base.Awake();
        recordVideoIsAvailable = RecordVideoManager.Instance.IsRecordVideoAvilable();

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        toCombatButton.OnClickEvent += ToCombatButton_OnClickEvent;
        recordCombatButton.OnClickEvent += RecordCombatButton_OnClickEvent;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        recordCombatButton.OnClickEvent -= RecordCombatButton_OnClickEvent;
        toCombatButton.OnClickEvent -= ToCombatButton_OnClickEvent;
    }

    protected override void BackButton_OnClickEvent(GameObject _source)
    {
        // Only when the combat FSM is in its combat state does back mean surrender. The AR session
        // is left running in that case.
        if (CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState)
        {
            CombatManager.Instance.Surrender();
        }
        else
        {
            base.BackButton_OnClickEvent(_source);
            // Leaving AR while recording throws the recording away rather than keeping it.
            if (RecordVideoManager.Instance.IsRecording())
            {
                RecordVideoManager.Instance.Discard();
            }
        }
    }

    private void ToCombatButton_OnClickEvent(GameObject _source)
    {
        // The HUD is found by type, so one NewCombatHud must exist in the scene when this runs.
        NewCombatHud combatHud = FindObjectOfType<NewCombatHud>();

        combatHud.StartCombat(true);

        (arFsm.customSceneOperations as ARCombatCustomSceneOperations).StartCombat();

        toCombatButton.gameObject.SetActive(false);

        

        backButtonLocalization.SetKey(SURRENDER_KEY);
        // The back button stays hidden from this click until the combat-started event arrives, so
        // the player cannot leave or surrender in between.
        backButton.gameObject.SetActive(false);


        // One-shot subscription: the handler removes itself on the first call. The button that
        // adds it is hidden right away, which keeps a single handler registered.
        CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;

    }

    private void CombatManager_OnCombatStarted(CombatManager _combatManager)
    {
        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;

        backButton.gameObject.SetActive(true);

        // Once combat has started the record button is hidden, so recording can only begin before
        // the fight.
        recordCombatButton.gameObject.SetActive(false);
        
    }

    private void RecordCombatButton_OnClickEvent(GameObject _source)
    {
        // The pressed button hides itself so recording cannot be started twice.
        _source.SetActive(false);

        RecordVideoManager.Instance.StartRecord();

    }

    public override void InitState()
    {
        base.InitState();
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public override void CreatingPlanesState()
    {
        base.CreatingPlanesState();
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public override void RunningState()
    {
        base.RunningState();
        toCombatButton.gameObject.SetActive(true);
        // While a recording runs, the record button is left as it is. Otherwise it follows the
        // cached availability.
        if (!RecordVideoManager.Instance.IsRecording())
        {
            recordCombatButton.gameObject.SetActive(recordVideoIsAvailable);
        }
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each tutorial hides the combat and record buttons and the other tutorial, so only one
    /// tutorial shows at a time.
    /// </summary>
    public void ShowPositionTutorial()
    {
        arPositionTutorialParent.gameObject.SetActive(true);
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public void ShowScaleTutorial()
    {
        arScaleTutorialParent.gameObject.SetActive(true);
        arPositionTutorialParent.gameObject.SetActive(false);
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
    }
}
