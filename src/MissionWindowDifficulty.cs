/*
 * Controls one difficulty option of a campaign mission. Initialize asks game progress for this
 * difficulty's state, sets whether the button is interactable and whether the dots show as
 * completed, and displays the match's total power for that difficulty. A click marks the option
 * selected, raises OnDifficultyClicked with its difficulty and plays a short squash tween. Nothing
 * here unselects it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class MissionWindowDifficulty : MonoBehaviour
{
	public void Initialize(CampaignMatch _match)
	{
		GameProgress.CampaignMissionState _state = GameFSM.gameData.progress.IsDifficultyUnlocked(_match, difficulty);

		// A state outside these three cases leaves the button and the dots unchanged.
		switch (_state)
		{
			case GameProgress.CampaignMissionState.AVAILABLE:
				Available();
				break;
			case GameProgress.CampaignMissionState.ALREADY_PLAYED:
				AlreadyPlayed();
				break;
			case GameProgress.CampaignMissionState.DISABLED:
				Disabled();
				break;
		}

		power.text = _match.GetTotalPower(difficulty).ToString();
	}

	public void Disabled()
    {
		rebornButton.interactable = false;
		ToggleDots(false);
	}

	public void Available()
	{
		rebornButton.interactable = true;
		ToggleDots(false);
	}

	public void AlreadyPlayed()
	{
		rebornButton.interactable = true;
		ToggleDots(true);
	}

	/// <summary>
	/// Each dot has two children: child 0 is shown when uncompleted and child 1 when completed;
	/// true selects the completed look.
	/// </summary>
	private void ToggleDots(bool _toggle)
	{
		if (_toggle)
		{
			GameObject[] _completedDots = dots;
			for (int _i = 0; _i < _completedDots.Length; _i++)
			{
				GameObject _completedDot = _completedDots[_i];
				_completedDot.transform.GetChild(0).gameObject.SetActive(false);
				_completedDot.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else
		{
			GameObject[] _uncompletedDots = dots;
			for (int _i = 0; _i < _uncompletedDots.Length; _i++)
			{
				GameObject _uncompletedDot = _uncompletedDots[_i];
				_uncompletedDot.transform.GetChild(0).gameObject.SetActive(true);
				_uncompletedDot.transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}

	#region Native methods

	private void OnEnable()
	{
		rebornButton.OnClickEvent += new RebornButton.SourceDelegate(this.HandleOnClickEvent);
	}

	private void OnDisable()
	{
		rebornButton.OnClickEvent -= new RebornButton.SourceDelegate(this.HandleOnClickEvent);
	}

	#endregion Native methods

	#region Events

	public event Action<MatchDifficulties> OnDifficultyClicked;

	private void HandleOnClickEvent(GameObject _source)
    {
		Select();

		// The null check skips raising the event when no one has subscribed.
		if (OnDifficultyClicked != null)
		{
			OnDifficultyClicked(difficulty);
		}

		// Skipped while a tween is running, so rapid clicks don't stack tweens. The scale goes to
		// 0.8 over 0.1s and yoyos back, ending after 0.2s.
		if (!DOTween.IsTweening(circleParent.transform))
        {
			circleParent.transform.DOScale(Vector3.one * 0.8f, 0.1f).SetLoops(2, LoopType.Yoyo);
		}
	}
	#endregion Events

	#region Selected

	public void Select()
	{
		selectedBackground.gameObject.SetActive(true);
	}

	public void Unselect()
	{
		selectedBackground.gameObject.SetActive(false);
	}

	#endregion Selected
}
