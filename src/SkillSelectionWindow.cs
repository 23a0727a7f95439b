/*
 * Shows a modal list of skill cards cloned from a hidden template, lets the player pick one, and
 * animates the pick before reporting it through a callback. Open clones the template once per
 * skill and wires each clone's button to SkillSelectedAnimation. That method chains DOTween steps
 * and ends by invoking the callback and calling Close. Close destroys every clone and clears
 * skillInfoCopies, so each Open expects the previous session to have been closed. OpenForPreview
 * reuses Open with no callback or anchor, hides the select buttons and leaves closing to the
 * preview close button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class SkillSelectionWindow : GFFWindow
{
	/// <summary>
	/// Set true by Open and false by Close, alongside the GameObject's active state.
	/// </summary>
	public bool IsOpen { get; private set; }
    
	protected override void OnEnable()
	{
		base.OnEnable();
        // Paired with the removal in OnDisable so repeated enable and disable cycles do not stack
        // handlers.
        m_previewModeCloseButton.OnClickEvent += PreviewButtonClicked;
    }

	protected override void OnDisable()
	{
		base.OnDisable();
        m_previewModeCloseButton.OnClickEvent -= PreviewButtonClicked;
    }

    /// <summary>
    /// Expects at least one skill, since the first entry decides the title. _selectCallback and
    /// _targetSkillAnchor may be null; both are checked before use in SkillSelectedAnimation.
    /// </summary>
    public void Open(FighterData _fighter, int _skilllLevel, Action<SkillScriptableObject, int> _selectCallback, Transform _targetSkillAnchor, params SkillScriptableObject[] _skills)
	{
        base.Open();
        gameObject.SetActive(true);
        IsOpen = true;

        skillLevel = _skilllLevel;
        targetSkillAnchor = _targetSkillAnchor;

        // The same window instance is reused, so the selection guard and preview-only objects are
        // reset on every open.
        skillSelected = false;
        TogglePreviewButtons(false);

        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        // Alpha is set to 1 first so the From tween fades in from 0 to 1 over 0.35 s; the content
        // likewise grows from 0.6 to full scale over 0.4 s.
        canvasGroup.DOFade(0f, 0.35f).From();

        contentParent.localScale = Vector3.one;
        contentParent.DOScale(Vector3.one * 0.6f, 0.4f).From();

        SoundManager.Instance.Play2DSound(openWindowSound, SoundManager.SoundMangerAudiomixers.Interface);

        // The template is enabled while cloning so every copy starts active, and disabled again at
        // the end so only the copies show.
        originalSkillInfo.gameObject.SetActive(true);
        for (int i = 0; i < _skills.Length; i++)
        {
            var skill = _skills[i];
            var newCopy = Instantiate(originalSkillInfo);
            newCopy.transform.SetParent(originalSkillInfo.transform.parent, false);
            newCopy.Initialize(skill, _skilllLevel);
            newCopy.selectButton.OnClickEvent += delegate (GameObject _button)
            {
                // Only the first click in a session counts; later clicks on any card are ignored
                // until the next Open resets the flag.
                if (skillSelected) return;                

                skillSelected = true;
                SkillSelectedAnimation(newCopy, _selectCallback);
                SoundManager.Instance.Play2DSound(skillSelectedSound, SoundManager.SoundMangerAudiomixers.Effects);
            };
            skillInfoCopies.Add(newCopy);
        }

        // A first skill of type ActiveSkillSO gives the active title; anything else, including
        // null, gives the passive one.
        ActiveSkillSO activeSkillSO = _skills[0] as ActiveSkillSO;
        if (activeSkillSO != null)
        {
            title.SetKey("_SELECT_SKILL_ACTIVE");
        }
        else
        {
            title.SetKey("_SELECT_SKILL_PASSIVE");
        }

        originalSkillInfo.gameObject.SetActive(false);
    }

    public void OpenForPreview(FighterData _fighter, int _skilllLevel, params SkillScriptableObject[] _skills)
    {
        Open(_fighter, _skilllLevel, null, null, _skills);
        // Runs after Open has built the copies, so their select buttons exist to hide; with them
        // hidden, SkillSelectedAnimation cannot start.
        for (int i = 0; i < skillInfoCopies.Count; i++)
        {
            skillInfoCopies[i].selectButton.gameObject.SetActive(false);
        }
        TogglePreviewButtons(true);
        if (!GameFSM.gameData.GetImVIP(false))
        {
            m_previewUserIsVIP.gameObject.SetActive(false);
        }
        // Replaces the title that Open chose from the first skill.
        title.SetKey("REVEALED_SKILLS_WINDOW_TITLE");
    }

    private void SkillSelectedAnimation(SkillInfo _selectedSkillInfo, Action<SkillScriptableObject, int> _selectCallback)
    {
        _selectedSkillInfo.selectButton.gameObject.SetActive(false);

        // The fades of the other cards are joined onto an empty sequence, so they all play
        // together from the start; each later Append waits for the step before it.
        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < skillInfoCopies.Count; i++)
        {
            var info = skillInfoCopies[i];

            if (info != _selectedSkillInfo)
            {
                sequence.Join(info.GetComponent<CanvasGroup>().DOFade(0f, 0.25f));
            }
            
        }

        sequence.AppendCallback(() =>
        {            
        });

        // Moves the chosen card to the local origin of its parent once the other cards have faded.
        sequence.Append(_selectedSkillInfo.transform.DOLocalMove(Vector3.zero, 0.3f));

        Image selectedImageSkillCopy = null;

        // With an anchor, a copy of the card's image flies to that anchor; without one the window
        // simply fades out.
        if (targetSkillAnchor != null)
		{
            selectedImageSkillCopy = Instantiate(_selectedSkillInfo.skillImage);
            selectedImageSkillCopy.transform.SetParent(contentParent.parent, false);
            selectedImageSkillCopy.transform.SetAsLastSibling();
            selectedImageSkillCopy.transform.position = _selectedSkillInfo.transform.position;
            // The copy gets its own canvas one sorting order above this window and ignores parent
            // canvas groups, so fading the window to 0 does not hide it.
            Canvas canv = selectedImageSkillCopy.gameObject.AddComponent<Canvas>();
            canv.overrideSorting = true;
            canv.sortingLayerID = GetComponent<Canvas>().sortingLayerID;
            canv.sortingOrder = GetComponent<Canvas>().sortingOrder + 1;
            CanvasGroup group = canv.gameObject.AddComponent<CanvasGroup>();
            group.ignoreParentGroups = true;
            selectedImageSkillCopy.gameObject.SetActive(false);

            sequence.Append(
                _selectedSkillInfo.GetComponent<CanvasGroup>().DOFade(0f, 0.25f).OnStart(() =>
                {
                    selectedImageSkillCopy.gameObject.SetActive(true);
                    selectedImageSkillCopy.transform.position = _selectedSkillInfo.skillImage.transform.position;
                })
            );

            sequence.Append(
                canvasGroup.DOFade(0f, 0.3f).OnComplete(() =>
                {
                    // Reparenting to the window's parent keeps the copy visible after Close
                    // deactivates this window's GameObject.
                    selectedImageSkillCopy.transform.SetParent(transform.parent, false);
                    selectedImageSkillCopy.transform.SetAsLastSibling();
                })
            );

            // Moves to the anchor while shrinking to half scale, both over 0.3 s.
            sequence.Append(selectedImageSkillCopy.transform.DOMove(targetSkillAnchor.transform.position, 0.3f));
            sequence.Join(selectedImageSkillCopy.transform.DOScale(0.5f, 0.3f));
        }
		else
		{
            sequence.Append(canvasGroup.DOFade(0f, 0.3f));
        }
        
        sequence.Play();
        sequence.OnComplete(() =>
        {
            // The callback receives the chosen skill and the level stored by Open, before Close
            // destroys the cards; the image copy then fades over 0.15 s and destroys itself.
            if (_selectCallback != null)
            {
                _selectCallback(_selectedSkillInfo.Skill, skillLevel);
            }

            if (selectedImageSkillCopy != null)
			{
                selectedImageSkillCopy.DOFade(0f, 0.15f).OnComplete(() =>
                {
                    Destroy(selectedImageSkillCopy.gameObject);
                });
            }
            
            Close();
            
        });

	}

    public void Close()
    {
        base.Close(true);
        gameObject.SetActive(false);
        IsOpen = false;

        // Destroys each card copy and empties the list so the next Open starts fresh; the template
        // is not in the list and survives.
        foreach (var item in skillInfoCopies)
        {
            Destroy(item.gameObject);
        }
        
        skillInfoCopies.Clear();
    }

    #region Button Callbacks - PreviewUI

    private void PreviewButtonClicked(GameObject source)
    {
        Close();  
    }

    #endregion

    private void TogglePreviewButtons(bool toggle)
    {
        // Sets every preview-only object to the given active state.
        for (int i = 0; i < m_gameObjectsToEnableInPreview.Length; i++)
        {
            GameObject go = m_gameObjectsToEnableInPreview[i];
            go.SetActive(toggle);
        }

    }
}
