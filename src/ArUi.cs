/*
 * Drives the on-screen layer of an AR session. The panel hides itself on wake, and a caller shows
 * it with ToggleUI. Initialize hands it the ArFsm that the back button stops. InitState,
 * CreatingPlanesState and RunningState switch which child groups are visible, and each one clears
 * the tracking error. Subclasses override these state methods and the back-button handler to add
 * their own controls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

public partial class ArUi : MonoBehaviour
{
    private static readonly string EXCESSIVE_MOTION_ERROR_KEY;
    private static readonly string INSUFFICIENT_FEATURES_KEY;

    public RebornButton backButton;
    public Text errorLabel;
    public GameObject initializingParent;
    public GameObject creatingPlanesParent;

    /// <summary>
    /// Set only by Initialize. The back button handler calls StopAr on it, so Initialize must run
    /// before the first click.
    /// </summary>
    protected ArFsm arFsm;

    protected virtual void Awake()
    {
        // Turns off the whole GameObject as soon as the component wakes.
        ToggleUI(false);
    }

    protected virtual void OnEnable()
    {
        // This subscription is paired with the removal in OnDisable, so a panel that is turned off
        // and on again handles each click once.
        backButton.OnClickEvent += BackButton_OnClickEvent;
    }
    protected virtual void OnDisable()
    {
        backButton.OnClickEvent -= BackButton_OnClickEvent;
    }

    public void Initialize(ArFsm _arFsm)
    {
        arFsm = _arFsm;
    }

    protected virtual void BackButton_OnClickEvent(GameObject _source)
    {
        arFsm.StopAr();
    }

    public void ToggleUI(bool _toggle)
    {
        gameObject.SetActive(_toggle);
    }

    /// <summary>
    /// Only excessive motion and insufficient features show a message. Any other reason leaves the
    /// label exactly as it was, so stale text stays until HideError runs.
    /// </summary>
    public void ShowError(ARTrackingStateReason _reason)
    {
        bool toogle = false;
        string errorMessage = null;

        switch (_reason)
        {
            
            case ARTrackingStateReason.ARTrackingStateReasonExcessiveMotion:
                toogle = true;
                errorMessage = EXCESSIVE_MOTION_ERROR_KEY;
                break;
            case ARTrackingStateReason.ARTrackingStateReasonInsufficientFeatures:
                toogle = true;
                errorMessage = INSUFFICIENT_FEATURES_KEY;
                break;
            default:
                break;

        }

       
        if (toogle)
        {
            // The static fields hold localization keys rather than text, so the key is translated
            // first. ArabicFix runs after the text is assigned.
            errorMessage = RebornLocalization.Get(errorMessage);
            errorLabel.gameObject.SetActive(true);
            errorLabel.text = errorMessage;
            errorLabel.ArabicFix();
            return;
        }
        
        
    }

    public void HideError()
    {
        errorLabel.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each state method keeps the back button visible, shows at most one of the initializing and
    /// plane-creation groups, and hides the error label.
    /// </summary>
    public virtual void InitState()
    {
        backButton.gameObject.SetActive(true);
        creatingPlanesParent.SetActive(false);
        initializingParent.SetActive(true);
        HideError();
    }


    public virtual void CreatingPlanesState()
    {
        backButton.gameObject.SetActive(true);
        creatingPlanesParent.gameObject.SetActive(true);
        initializingParent.SetActive(false);
        HideError();
    }

    public virtual void RunningState()
    {
        backButton.gameObject.SetActive(true);
        creatingPlanesParent.gameObject.SetActive(false);
        initializingParent.SetActive(false);
        HideError();
    }

    public virtual void RunningStateExit()
    {

    }
    /// <summary>
    /// Sets the two localization keys that ShowError passes to RebornLocalization.
    /// </summary>
    static ArUi()
    {
        EXCESSIVE_MOTION_ERROR_KEY = "AR_EXCESSIVE_MOTION_ERROR";
        INSUFFICIENT_FEATURES_KEY = "AR_INSUFFICIENT_FEATURES";
    }
}
