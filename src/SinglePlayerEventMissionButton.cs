/*
 * Map button for a single-player live event that picks a display mode from the event's state: a
 * countdown to the start, a countdown to the end, unplayable, or finished with a reward chest. The
 * two countdown modes start a once-per-second RefreshTime that reruns Setup near zero, so the
 * event's new state picks the next mode. Claiming rewards marks the event data and hooks
 * EventDisappear to the rewards window closing, which plays RemoveAnimation to shrink and hide the
 * button.
 */
using System;
using System.Collections;
using DG.Tweening;
using Reborn.TaskManaging;
using UnityEngine;

public partial class SinglePlayerEventMissionButton : AbstractMissionButton
{
	public bool Setup(SerializableLiveEvent _event = null)
	{
		this.missionType = MatchTypes.SINGLE_PLAYER_EVENT;
		if (_event == null)
		{
			this.FinishMode();
			return true;
		}
		this.liveEvent = _event;
		// Random-type events hide the chest object whatever mode is chosen below.
		if (this.chestGameObject != null && _event.GetLiveMatchesType() == LiveMatchesType.RANDOM)
		{
			this.chestGameObject.SetActive(false);
		}
		if (this.liveEvent.HasFinished())
		{
			this.FinishMode();
		}
		else if (this.liveEvent.HasStarted())
		{
			// A started event falls back to the unplayable mode when the public prerequisites are
			// not met; an event that is neither started, finished nor previewable gets no mode
			// call.
			if (!this.liveEvent.MeetPublicPreRequiremenets(out _))
			{
				this.CantBePlayedMode();
			}
			else
			{
				this.LiveMode();
			}
		}
		else if (this.liveEvent.CanBePreviewed())
		{
			this.PreviewMode();
		}
		base.gameObject.name = RebornLocalization.Get(_event.GetTitleKey());
		LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(this.liveEvent.id);
		if (this.flagMeshRenderer != null)
		{
			// More than one stage for the player's HQ level at join time selects the chained flag;
			// otherwise the first stage's mode picks rounds or survival, and any other mode leaves
			// the material unchanged.
			if (_event.GetChainedMatch().GetStagesCount(true, liveEventData.playerHqLevelWhenJoined) > 1)
			{
				this.flagMeshRenderer.material = this.chained;
			}
			else
			{
				switch (_event.GetChainedMatch().stages[0].matchMode)
				{
				case MatchMode.ROUNDS:
					this.flagMeshRenderer.material = this.rounds;
					break;
				case MatchMode.ROUNDS_SURVIVAL:
					this.flagMeshRenderer.material = this.survival;
					break;
				}
			}
		}
		return true;
	}

	public void OnDestroy()
	{
		if (MapHud.Instance != null)
		{
			// Removes the subscription added in OnEventClaimRewards, so the window does not call
			// back into a destroyed button.
			MapHud.Instance.worldMapRewardsWindow.OnClose -= this.EventDisappear;
		}
	}

	public void PreviewMode()
	{
		this.time.SetActive(true);
		if (this.chest != null)
		{
			this.chest.enabled = false;
			this.chestLigth.SetActive(false);
			this.chestParticles.SetActive(false);
		}
		this.eventDateForTimer = this.liveEvent.StartDateTime;
		base.InvokeRepeating("RefreshTime", 0f, 1f);
	}

	public void LiveMode()
	{
		this.time.SetActive(true);
		if (this.chest != null)
		{
			this.chest.enabled = false;
			this.chestLigth.SetActive(false);
			this.chestParticles.SetActive(false);
		}
		this.eventDateForTimer = this.liveEvent.EndDateTime;
		base.InvokeRepeating("RefreshTime", 0f, 1f);
	}

	public void FinishMode()
	{
		LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(this.liveEvent.id);
		// With no reward left to claim, the button is removed; otherwise the timer hides and the
		// chest, light and particles switch on.
		if (!liveEventData.hasRewardToBeClaimed)
		{
			this.EventDisappear();
		}
		else
		{
			this.time.SetActive(false);
			if (this.chest != null)
			{
				this.chest.enabled = true;
				this.chestLigth.SetActive(true);
				this.chestParticles.SetActive(true);
			}
		}
	}

	public void CantBePlayedMode()
	{
		this.time.SetActive(false);
		if (this.chest != null)
		{
			this.chest.enabled = false;
			this.chestLigth.SetActive(false);
			this.chestParticles.SetActive(false);
		}
		// Stores the start date but starts no timer, so this mode lasts until Setup is called
		// again.
		this.eventDateForTimer = this.liveEvent.StartDateTime;
	}

	private void RefreshTime()
	{
		this.time.SetActive(true);
		TimeSpan? timeSpan = this.eventDateForTimer - TimeManager.Instance.GetServerTime();
		float secondsLeft = (timeSpan == null) ? 0f : ((float)timeSpan.Value.TotalSeconds);
		// At one second or less, or with a null difference, the timer stops and Setup reruns: a
		// preview counting down to the start date then finds the event started and switches to
		// LiveMode.
		if (secondsLeft <= 1f)
		{
			this.time.SetActive(false);
			base.CancelInvoke("RefreshTime");
			this.Setup(this.liveEvent);
			return;
		}
		this.timeLeftLabel.Text = Task<TaskTypes>.GetFormatedDate(secondsLeft);
	}

	public void EventDisappear()
	{
		// Only an active button animates out; a coroutine cannot start on an inactive object.
		if (base.gameObject.activeSelf)
		{
			base.StartCoroutine("RemoveAnimation");
		}
	}

	public void OnEventClaimRewards()
	{
		MapHud.Instance.worldMapRewardsWindow.OnClose += this.EventDisappear;
		LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(this.liveEvent.id);
		liveEventData.hasRewardToBeClaimed = false;
		liveEventData.isClaimed = true;
	}

	public IEnumerator RemoveAnimation()
	{
		base.gameObject.SetActive(true);
		Sequence animation = DOTween.Sequence();
		float scaleDuration = 0.5f;
		// The chest, when present, shrinks first and the button after it, so the sequence lasts
		// 0.5 or 1 second in total.
		Tweener close = base.transform.DOScale(Vector3.zero, scaleDuration).SetEase(Ease.InBack);
		if (this.chest != null)
		{
			animation.Append(this.chest.gameObject.transform.DOScale(Vector3.zero, scaleDuration).SetEase(Ease.InBack));
		}
		animation.Append(close);
		animation.Play<Sequence>();
		yield return animation.WaitForStart();
		GameObject particlesGO = UnityEngine.Object.Instantiate<GameObject>(this.removeSinglePlayerParticles);
		particlesGO.transform.SetParent(base.transform);
		particlesGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Particles spawn at the button's centre once the sequence starts and are destroyed after
		// their constant start lifetime.
		float duration = particlesGO.GetComponent<ParticleSystem>().main.startLifetime.constant;
		UnityEngine.Object.Destroy(particlesGO, duration);
		if (this.chest != null)
		{
			this.chestParticles.SetActive(false);
			this.chestLigth.SetActive(false);
		}
		SoundManager.Instance.Play2DSound(this.removeSound, SoundManager.SoundMangerAudiomixers.UI);
		yield return animation.WaitForCompletion();
	}
}
