/*
 * Drives a clan-wars tutorial panel that has one button per war phase. Clicking a button hides
 * every phase highlight, shows the highlight for that phase and fills the info text from a
 * localization key. Initialize picks the starting phase, taken either from ClanWarsManager's
 * current state or from a passed state. Configure then runs the matching click handler with a null
 * source. OnEnable and OnDisable add and remove the same five handlers, so clicks reach the panel
 * only while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsTutorialComponent : MonoBehaviour
{
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops handlers from stacking up over
    /// repeated enable and disable cycles.
    /// </summary>
    void OnEnable()
    {
        statePreviewButton.OnClickEvent += 
            StatePreviewButton_OnClickEvent;

        stateSearchButton.OnClickEvent += 
            StateSearchButton_OnClickEvent;

        stateInWarButton.OnClickEvent += 
            StateInWarButton_OnClickEvent;

        stateEndButton.OnClickEvent += 
            StateEndButton_OnClickEvent;

        stateCalculateButton.OnClickEvent += 
            StateCalculateButton_OnClickEvent;
    }

    private void OnDisable()
    {
        stateInWarButton.OnClickEvent -= 
            StateInWarButton_OnClickEvent;

        stateEndButton.OnClickEvent -= 
            StateEndButton_OnClickEvent;

        stateCalculateButton.OnClickEvent -= 
            StateCalculateButton_OnClickEvent;

        statePreviewButton.OnClickEvent -= 
            StatePreviewButton_OnClickEvent;

        stateSearchButton.OnClickEvent -= 
            StateSearchButton_OnClickEvent;
    }

    /// <summary>
    /// The serialized selectors and info text must already be assigned, because Configure uses them
    /// straight away to show the phase the manager reports.
    /// </summary>
    public void Initialize()
    {
        ClanWarState _state = ClanWarsManager.Instance.ClanWarState;
        Configure(_state);
    }

    public void Initialize(ClanWarState _stateToInitialize)
    {
        ClanWarState _state = _stateToInitialize;
        Configure(_state);
    }

    private void StateEndButton_OnClickEvent(GameObject _source)
    {
        // Every handler clears all the selectors first, so only the highlight for the clicked
        // phase stays visible.
        UnseleckAll();
        stateEndSelector.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(CLAN_WARS_END_TUTORIAL);
        infoText.ArabicFix();
    }

    private void StateInWarButton_OnClickEvent(GameObject _source)
    {
        UnseleckAll();
        stateInWarSelector.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(CLAN_WARS_INWAR_TUTORIAL);
        infoText.ArabicFix();
    }

    /// <summary>
    /// The preview phase is highlighted by stateSearchingSelector, which is a different object from
    /// the stateSearchSelector that the search button uses.
    /// </summary>
    private void StatePreviewButton_OnClickEvent(GameObject _source)
    {
        UnseleckAll();
        stateSearchingSelector.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(CLAN_WARS_PREVIEW_TUTORIAL);
        infoText.ArabicFix();
    }

    private void StateSearchButton_OnClickEvent(GameObject _source)
    {
        UnseleckAll();
        stateSearchSelector.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(CLAN_WARS_SEARCH_TUTORIAL);
        infoText.ArabicFix();
    }
    
    private void StateCalculateButton_OnClickEvent(GameObject _source)
    {
        UnseleckAll();
        stateCalculateSelector.gameObject.SetActive(true);

        infoText.text = RebornLocalization.Get(CLAN_WARS_CALCULATE_TUTORIAL);
        infoText.ArabicFix();
    }

    /// <summary>
    /// The handlers never read their source argument, so passing null is harmless. None and
    /// Searching both open the search step, and a state outside these six cases leaves the panel as
    /// it was.
    /// </summary>
    protected void Configure(ClanWarState _state)
    {
        switch (_state)
        {
            case ClanWarState.None:
                StateSearchButton_OnClickEvent(null);
                break;
            case ClanWarState.Searching:
                StateSearchButton_OnClickEvent(null);
                break;
            case ClanWarState.InWar:
                StateInWarButton_OnClickEvent(null);
                break;
            case ClanWarState.Ended:
                StateEndButton_OnClickEvent(null);
                break;
            case ClanWarState.InPreview:
                StatePreviewButton_OnClickEvent(null);
                break;
            case ClanWarState.CalculateWarResults:
                StateCalculateButton_OnClickEvent(null);
                break;
        }
    }

    /// <summary>
    /// Turns off all five highlight objects, including stateSearchingSelector, which is the one the
    /// preview handler shows.
    /// </summary>
    protected void UnseleckAll()
    {
        stateSearchSelector.SetActive(false);
        stateSearchingSelector.SetActive(false);
        stateInWarSelector.SetActive(false);
        stateEndSelector.SetActive(false);
        stateCalculateSelector.SetActive(false);
    }
}
