/*
 * Drives tutorial UI: dialog panels, combat text, framed windows and pointing arrows, with other
 * buttons disabled while one is shown. The dialog and arrow methods record the stage to resume in
 * stageCaller. EndTutorialDialog or EndArrowAndResume then hides the element, restores the buttons
 * and calls Resume on that stage. Button blocking records each button it turns off in cachedBtns,
 * so RestoreButtons re-enables exactly those. Panels and the shared arrow are instantiated from
 * Resources on first use and reused afterwards.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

#region Progression consumabes

public partial class TutorialHelper
{
    #region properties

    /// <summary>
    /// Buttons with this tag are skipped by BlockUIButtons, so they keep whatever interactable
    /// state they already had.
    /// </summary>
    private static readonly string SUPPORT_BUTTON_TAG = "FeedbackButton";

    /// <summary>
    /// True from any block call until RestoreButtons runs.
    /// </summary>
    public bool blockingButtons;

    /// <summary>
    /// Length of the panels array, which is indexed by the integer value of PanelTypes, so every
    /// panel type passed to LoadPanel must have a value below this.
    /// </summary>
    private int numberOfTutorialDialogPanels = 3;
    /// <summary>
    /// Each Show call overwrites this, so only the stage from the latest call is resumed when the
    /// dialog or arrow ends.
    /// </summary>
    private TutorialConsumableStage stageCaller;
    /// <summary>
    /// Slot in panels from the most recent LoadPanel call; EndTutorialDialog hides the panel in
    /// this slot.
    /// </summary>
    private int lastLoadedPanelIndex;
    #endregion

    /// <summary>
    /// Start up a tutorial to dialogue based tutorial
    /// </summary>
    /// <param name="_key"> That is from .po string</param>
    /// <param name="_stageToResume">The stage that caller of this function is the owner</param>
    public void ShowTutorialDialog(string _key, [CanBeNull] Sprite _sprite, TutorialConsumableStage _stageToResume, TutorialPanel.PanelTypes _tutorialPanel = TutorialPanel.PanelTypes.CHARACTER_GENERAL)
    {
        // With no Tutorial instance nothing is shown, and the stage is never resumed through this
        // path.
        if (Tutorial.Instance != null)
        {
            Tutorial.StartCoroutineTutorial(ShowDialog(_key, _sprite, _stageToResume, _tutorialPanel));
        }
    }

    private IEnumerator ShowDialog(string _key, Sprite _sprite, TutorialConsumableStage _stageToResume, TutorialPanel.PanelTypes _tutorialPanelType = TutorialPanel.PanelTypes.CHARACTER_GENERAL)
    {
        TutorialPanel tutorialPanelToUse = default;

        // The panel, stageCaller and the button blocking are set only after the current frame
        // ends, so until then stageCaller still holds the previous stage.
        yield return new WaitForEndOfFrame();
        
        tutorialPanelToUse = LoadPanel(_tutorialPanelType);

        stageCaller = _stageToResume;

        if (tutorialPanelToUse != null)
        {
            tutorialPanelToUse.gameObject.SetActive(true);
            tutorialPanelToUse.Init(_key, _sprite);
            // Only the panel's next button stays interactable; EndTutorialDialog restores the
            // rest.
            BlockAllButtons(tutorialPanelToUse.nextButton);
        }
    }

    /// <summary>
    /// For tutorial that is not consumable but in-game and requires dialog text box (combat tutorials)
    /// </summary>
    /// <param name="_key"></param>
    public void ShowTutorialText(string _key)
    {
        if (textPanel == null)
        {
            // This is a separate instance from the COMBAT_TEXT slot that LoadPanel fills from the
            // same prefab, so hiding one does not hide the other.
            textPanel = UnityEngine.Object.Instantiate(Resources.Load<TutorialPanel>("Tutorial/TutorialCombatPanel"));
        }

        textPanel.gameObject.SetActive(true);
        textPanel.Init(_key, null);
    }

    /// <summary>
    /// Similar to show dialog, but for tutorial that uses the extra window (outpost customization, etc.)
    /// </summary>
    public void ShowTutorialWindow(GFFWindow _window, Sprite _sprite, TutorialConsumableStage _stage)
    {
        // No buttons are blocked here; closing the window calls EndTutorialDialog, which hides
        // this panel and resumes _stage.
        TutorialPanel panel = LoadPanel(TutorialPanel.PanelTypes.CHARACTER_GENERAL);
        stageCaller = _stage;
        panel.gameObject.SetActive(true);
        panel.Init(null, _sprite);

        if (MapHud.Instance != null)
        {
            // _window is replaced by the child MapHud creates, so Open and the close handler apply
            // to that instance rather than to the one passed in.
            _window = MapHud.Instance.CreateChild(_window, ResourceHud.CanvasLayer.WINDOWS, true);
            _window.Open();
            _window.OnClose += () => { GameFSM.tutorialHelper.EndTutorialDialog(); };
        }
    }

    private TutorialPanel LoadPanel(TutorialPanel.PanelTypes _tutorialPanel)
    {
        // The enum value is used directly as the slot index, so each panel type has its own cached
        // instance.
        int panelType = (int)_tutorialPanel;

        if (panels == null)
        {
            panels = new TutorialPanel[numberOfTutorialDialogPanels];
        }

        // Each slot is instantiated once. A type the switch does not cover leaves its slot null,
        // and null is returned, which ShowDialog checks for.
        if (panels[panelType] == null)
        {
            switch (_tutorialPanel)
            {
                case TutorialPanel.PanelTypes.CHARACTER_GENERAL:
                    panels[panelType] = UnityEngine.Object.Instantiate(Resources.Load<TutorialPanel>("Tutorial/TutorialPanel"));
                    break;
                case TutorialPanel.PanelTypes.COMBAT_TEXT:
                    panels[panelType] = UnityEngine.Object.Instantiate(Resources.Load<TutorialPanel>("Tutorial/TutorialCombatPanel"));
                    break;
            }
        }
            
        // This is recorded even when the returned panel is null.
        lastLoadedPanelIndex = panelType;

        return panels[panelType];
    }
    
    /// <summary>
    /// For in-combat tutorial text
    /// </summary>
    public void CleanText()
    {
        if (textPanel != null)
        {
            textPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When player hit "OK" button on the dialog text box
    /// </summary>
    public void EndTutorialDialog()
    {
        // Once textPanel exists, this branch hides the text panel; the dialog panel from panels is
        // hidden below.
        if (textPanel != null)
        {
            textPanel.gameObject.SetActive(false);
        }
        if (panels != null || textPanel == null)
        {
            panels[lastLoadedPanelIndex].gameObject.SetActive(false);
        }

        // Buttons are restored before Resume, so any blocking done by the resumed stage is not
        // undone here.
        RestoreButtons();

        if (stageCaller != null)
        {
            stageCaller.Resume();
        }
    }

    public void CleanTutorialDialog()
    {
        // Only the instances are destroyed and the array keeps its references. Unity's == treats
        // destroyed objects as null, so a later LoadPanel call instantiates fresh panels.
        TutorialPanel[] panelsArray = panels;
        for (int i = 0; i < panelsArray.Length; i++)
        {
            TutorialPanel panel = panelsArray[i];
            if (panel != null)
            {
                UnityEngine.Object.Destroy(panel.gameObject);
            }
        }
    }

    public void ShowArrowUI(GameObject _target, RebornButton _button, TutorialConsumableStage _stageToResume = null, float _yOffset = 0f)
    {
        if (arrow == null)
        {
            arrow = UnityEngine.Object.Instantiate(Resources.Load<TutorialArrow>("Tutorial/Arrow"));
        }

        // update fields to new values
        stageCaller = _stageToResume;

        arrow.gameObject.SetActive(true);

        // Earlier blocking is released first. Otherwise buttons cached by a previous call would
        // stay cached, and _button would be the only one newly exempted.
        RestoreButtons();
        BlockAllButtons(new RebornButton[] { _button });

        arrow.SetupArrow(_target, _button, _yOffset);
    }

    public void ShowArrowUI(RebornButton _target, TutorialConsumableStage _stageToResume = null, float _yOffset = 0f)
    {
        // Points the arrow at the button itself and keeps that button usable.
        ShowArrowUI(_target.gameObject, _target, _stageToResume, _yOffset);
    }

    /// <summary>
    /// Point 3D GameObject
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_stageToResume">Describes how to resume tutorial game play if any</param>
    /// <param name="_yOffset">If the target is "within" terrain (e.g. power plant in desert!), you could adger the height of the arrow to "compensate"</param>
    /// <param name="_forceCreateNewArrow">everytime creates a new TutorialArrow, otherwise return the existing one</param>
    public TutorialArrow ShowArrow3D(GameObject _target, TutorialConsumableStage _stageToResume = null, float _yOffset = 0f, bool _blockButtons = true, bool _forceCreateNewArrow = false)
    {
        TutorialArrow arrowToShow = null;
        // A forced arrow is not stored in arrow, so the caller must hide it; EndArrowAndResume
        // only handles the shared one.
        if (arrow == null || _forceCreateNewArrow)
        {
            TutorialArrow newArrow = UnityEngine.Object.Instantiate(Resources.Load<TutorialArrow>("Tutorial/Arrow"));
            if (!_forceCreateNewArrow)
            {
                arrow = newArrow;
            }

            arrowToShow = newArrow;
        }
        else if (arrow != null)
        {
            arrowToShow = arrow;
        }

        // update fields to new values
        stageCaller = _stageToResume;

        arrowToShow.gameObject.SetActive(true);
        if (_blockButtons)
        {
            // The Building on the target, or null if it has none, is kept in exception. Every
            // button is disabled because the exception list is empty.
            exception = _target.GetComponent<Building>();
            BlockAllButtons(new RebornButton[] { });
        }
    
        arrowToShow.StartArrow3D(_target, _yOffset);
        return arrowToShow;
    }

    public TutorialArrow ShowArrow3DDrag(GameObject _source, GameObject _target, TutorialConsumableStage _stageToResume = null, float _yOffset = 0f, bool _blockButtons = true)
    {
        if (arrow == null)
        {
            arrow = UnityEngine.Object.Instantiate(Resources.Load<TutorialArrow>("Tutorial/Arrow"));
        }

        // update fields to new values
        stageCaller = _stageToResume;

        arrow.gameObject.SetActive(true);

        if (_blockButtons)
        {
            // Same as in ShowArrow3D, but the exception Building is taken from the drag source
            // rather than the target.
            exception = _source.GetComponent<Building>();
            BlockAllButtons(new RebornButton[] { });
        }
        
        arrow.StartArrow3D(_source, _target, _yOffset);

        return arrow;
    }

    public void EndArrowAndResume([CanBeNull] TutorialConsumableStage _stage = null, bool resume = true)
    {
        // If the shared arrow is missing or already hidden, nothing happens, and no stage is
        // resumed.
        if (arrow != null && arrow.isActiveAndEnabled)
        {
            arrow.StopAllCoroutines();

            // DOKill(true) completes running tweens on the arrow's rect before killing them, so
            // the arrow is left at their end state.
            arrow.arrow.rectTransform.DOKill(true);
            
            arrow.gameObject.SetActive(false);
            RestoreButtons();

            if (resume)
            {
                // A recorded stageCaller takes priority; _stage is only used when none was
                // recorded.
                if (stageCaller != null)
                {
                    stageCaller.Resume();
                }
                else if (_stage != null)
                {
                    _stage.Resume();
                }
            }
        }
    }
    #region block buttons

    public void BlockUIButtons(params RebornButton[] _exceptions)
    {
        RebornButton[] rebornButtons = UnityEngine.Object.FindObjectsOfType<RebornButton>();
        List<RebornButton> exceptionLists = new List<RebornButton>();
        exceptionLists.AddRange(_exceptions);

        if (cachedBtns == null)
        {
            cachedBtns = new List<RebornButton>();
        }

        foreach (RebornButton b in rebornButtons)
        {
            // special button(s), not supported by tutorial
            if (b.CompareTag(SUPPORT_BUTTON_TAG))
            {
                continue;
            }

            if (!exceptionLists.Contains(b))
            {
                // Only buttons this call turns off are cached, so RestoreButtons never enables a
                // button that was already disabled.
                if (b.interactable)
                {
                    b.interactable = false;
                    cachedBtns.Add(b);
                }
            }
            else
            {
                // Exceptions are forced on but not cached, so RestoreButtons leaves them as they
                // are.
                b.interactable = true;
            }
        }
    }

    public void Block3DButtons(params RebornButton[] _exceptions)
    {
        // Only sets the flag; no button components are changed.
        blockingButtons = true;
    }

    public void BlockAllButtons(params RebornButton[] _exceptions)
    {
        RebornButton[] rebornButtons = UnityEngine.Object.FindObjectsOfType<RebornButton>();
        List<RebornButton> exceptionLists = new List<RebornButton>();
        exceptionLists.AddRange(_exceptions);
        blockingButtons = true;

        if (cachedBtns == null)
        {
            cachedBtns = new List<RebornButton>();
        }

        foreach (RebornButton b in rebornButtons)
        {
            // Example: A and B are interactable, C is disabled and B is an exception, so only A is
            // disabled and cached. A second call finds A already non-interactable and does not add
            // it again.
            if (!exceptionLists.Contains(b) && b.interactable && !b.CompareTag("IgnoreButtonForTutorial"))
            {
                b.interactable = false;
                cachedBtns.Add(b);
            }
        }
    }

    public void RestoreButtons()
    {
        blockingButtons = false;

        if (cachedBtns != null)
        {
            if (cachedBtns.Count > 0)
            {
                foreach (RebornButton btn in cachedBtns)
                {
	                // Buttons destroyed since they were blocked compare equal to null and are
	                // skipped.
	                if (btn != null)
	                {
		                btn.interactable = true;
	                }
                }
                    
                // Clearing the list keeps a later RestoreButtons from re-enabling buttons that
                // another block call has since handled.
                cachedBtns.Clear();
            }
        }
    }

    public void DisableAutoButton()
    {
        NewCombatHud combatHud = CombatManager.Instance.GetCombatHud();
        if (combatHud != null && combatHud.combatState != null && combatHud.autoButton != null)
        {
            // The auto button and the combat toggle are each disabled and also hidden, so neither
            // can be clicked or seen.
            combatHud.autoButton.enabled = false;
            combatHud.combatState.combatToggleForAutoButton.enabled = false;

            combatHud.autoButton.gameObject.SetActive(false);
            combatHud.combatState.combatToggleForAutoButton.gameObject.SetActive(false);
        }
    }
    #endregion
}

#endregion
