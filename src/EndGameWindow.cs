/*
 * Builds and plays the end-of-match results screen as one DOTween sequence stored in
 * globalSequence. Open picks the live or replay path: both fade the header in, play the winner or
 * loser shield animation and move it to its anchor. The live path then adds fixed rewards and any
 * per-match-type animation, and both end with the footer and the fighter results. Skip completes
 * the sequence at once and sets the static Skipped flag, which the tween callbacks check to stay
 * silent. Close kills the sequence and hands control to the chest screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EndGameWindow : GFFWindow
{
	public CanvasGroup header;
	public CanvasGroup footer;
	public Image leftSword;
	public Image rightSword;
	public AudioClip swordSound;
	public AudioClip appearSound;
	public ParticleSystem positiveParticles;

	public GameObject boosterParent;
	/// <summary>
	/// Set true at the end of the live animation when recording is supported; Update polls it and
	/// shows the share button once, then clears it.
	/// </summary>
	public bool checkIfReplayAvailable;
	/// <summary>
	/// Searched by GetCustomAnimationIfExist against the match's baseMatchName; the first entry
	/// with an equal matchType wins.
	/// </summary>
	public CustomAnimationsForMatchTypes[] custonAnimationsForMatchTypes;
	public EndGameFighterInfo defaultFighterInfo;
	/// <summary>
	/// Multiplied by each fighter's index to stagger their sequences, e.g. 1 gives the third
	/// fighter a delay of 2.
	/// </summary>
	public int delayBetweenFighters;
	public EndGameRoundsResultsScroll endGameRoundsResultsScroll;
	public GameObject fame;
	public AudioClip fameAudioClip;
	public Text fameText;
	public Transform finalFixedRewardsAnchor;
	public Transform finalShieldAnchor;
	public GameObject fixedRewardsParent;
	/// <summary>
	/// Rebuilt on every Open; Skip completes it, and Close and OnDestroy kill it.
	/// </summary>
	public Sequence globalSequence;
	public GameObject hpBoosterComponent;
	public Text hpBoosterText;
	public Image loserGlow;
	public AudioClip loserJingle;
	public GameObject loserParent;
	public Image loserShield;
	public AudioClip loserShieldAppearSound;
	public Text loserText;
	/// <summary>
	/// Template cloned once per fixed reward, then hidden so only the clones show.
	/// </summary>
	public GFFResourceIconPair resourceIconpair;
	public RebornButton revengeButton;
	public RebornButton shareRecordingButton;
	public RebornButton skipBtn;
	public Image winnerGlow;
	public AudioClip winnerJingle;
	public AudioClip winnerJingleLoop;
	public Image winnerShield;
	public AudioClip winnerShieldAppearSound;
	public Text winnerText;
	public GameObject winParent;
	public GameObject xpBoosterComponent;
	public Text xpBoosterText;

	[System.Serializable]
	public class CustomAnimationsForMatchTypes
	{
		public string matchType;
		public EndGameWindowAnimationForMatchType customAnimation;
	}

	/// <summary>
	/// Static, so it is shared by every instance; set by the first Skip and cleared only in
	/// OnDestroy. Callbacks read it so that a forced completion plays no sounds or particles.
	/// </summary>
	public static bool Skipped { get; private set; }

	protected override void OnEnable()
	{
		base.OnEnable();
		// Paired with the removal in OnDisable so re-enabling the window does not add the handler
		// twice.
		skipBtn.OnClickEvent += OnNextTouch;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		skipBtn.OnClickEvent -= OnNextTouch;
	}
	protected override void Awake()
	{
		base.Awake();

		// Every part starts hidden; the sequence builders switch on only the parts the result
		// needs.
		winParent.gameObject.SetActive(false);
		loserParent.gameObject.SetActive(false);
		fixedRewardsParent.SetActive(false);

		gameObject.SetActive(false);
		revengeButton.gameObject.SetActive(false);

		shareRecordingButton.gameObject.SetActive(false);
		endGameRoundsResultsScroll.gameObject.SetActive(false);
		boosterParent.SetActive(false);

		// The share button hides itself after opening the preview, so it is used once each time it
		// is shown.
		shareRecordingButton.OnClickEvent += (source) =>
		{
			RecordVideoManager.Instance.Preview();
			shareRecordingButton.gameObject.SetActive(false);
		};
	}

	private void Update()
	{
		// A press anywhere only fast-forwards the animation; closing needs the skip button.
		if (Input.GetMouseButtonDown(0))
		{
			Skip();
		}

		// Polled each frame because a recording can become available after the animation has
		// started.
		if (RecordVideoManager.Instance.IsRecordVideoAvilable() && checkIfReplayAvailable && RecordVideoManager.Instance.RecordingAvailable)
		{
			checkIfReplayAvailable = false;
			shareRecordingButton.gameObject.SetActive(true);
		}
	}

	public void Open(MatchResult _result, bool _isReplay)
	{
		base.Open();

		if (!_isReplay)
		{
			EndMatchAnimation(_result);
		}
		else
		{
			EndMatchAnimationReplay(_result);
		}
	}

	public void ConfigureActiveBoosterComponent()
	{
		if (BoosterManager.Instance.GetActiveBoosters().Count > 0)
		{
			//XP
			if (BoosterManager.Instance.GetActiveBooster(BoosterType.XP) != null)
			{
				boosterParent.SetActive(true);
				xpBoosterComponent.SetActive(true);
				// The XP value is a multiplier, so 1.5 shows as "+50".
				xpBoosterText.text = "+" + RebornLocalization.Get("ACTIVE_XP_BOOSTER_INFO", ((BoosterManager.Instance.GetActiveBooster(BoosterType.XP).consumableDef.value - 1f) * 100f).ToString());
				xpBoosterText.ArabicFix();
			}
			else
			{
				xpBoosterComponent.SetActive(false);
			}

			//HEALTH
			if (BoosterManager.Instance.GetActiveBooster(BoosterType.HEALING) != null)
			{
				boosterParent.SetActive(true);
				hpBoosterComponent.SetActive(true);
				// The healing value is already a fraction, so 0.25 shows as "+25".
				hpBoosterText.text = "+" + RebornLocalization.Get("ACTIVE_HEALTH_BOOSTER_INFO", (BoosterManager.Instance.GetActiveBooster(BoosterType.HEALING).consumableDef.value * 100f).ToString());
				hpBoosterText.ArabicFix();
			}
			else
			{
				hpBoosterComponent.SetActive(false);
			}
		}
		else
		{
			// Only the parent is hidden here; the child toggles keep whatever state they last had.
			boosterParent.SetActive(false);
		}
	}

	private void EndMatchAnimation(MatchResult _result)
	{
		boosterParent.SetActive(false);

		// Starts a fresh timeline; each step below is appended or joined in order.
		globalSequence = DOTween.Sequence();

		float time = 0.3f;

		// From() runs the alpha from 0 up to its current value, so the header fades in.
		Tween sequenceHeader = DOTween.To(() => { return header.alpha; }, x => header.alpha = x, 0, time).From();
		globalSequence.Append(sequenceHeader);

		bool isWinner = _result.IAmTheWinner();

		Sequence winnerOrLoserSequence = null;
		if (isWinner)
		{
			winnerOrLoserSequence = WinnerSequence();
		}
		else
		{
			winnerOrLoserSequence = LoserSequence();
		}

		// Join starts the shield animation together with the header fade instead of after it.
		globalSequence.Join(winnerOrLoserSequence);

		if (isWinner)
		{
			// With _join false the move is appended after the intro, and the shield shrinks to 0.6
			// of the anchor's scale while travelling.
			SendTo(winParent.transform, finalShieldAnchor, 0.3f, 0.6f, globalSequence, false);
		}
		else
		{
			SendTo(loserParent.transform, finalShieldAnchor, 0.3f, 0.6f, globalSequence, false);
		}

		Sequence fixedRewardsSequence = FixedRewardsSequence(_result, isWinner);
		// Joined at the start of the shield move and delayed 0.15 s, so the rewards appear while
		// the shield is still travelling.
		globalSequence.Join(fixedRewardsSequence.SetDelay(0.15f));
		if (fixedRewardsSequence.Duration(true) > 0)
		{
			globalSequence.AppendInterval(0.1f);
			// After a 0.1 s pause the rewards panel moves to its anchor at 0.8 of the anchor's
			// scale.
			SendTo(fixedRewardsParent.transform, finalFixedRewardsAnchor, 0.4f, 0.8f, globalSequence, false);
		}

		// A per-match-type animation, when configured, plays after the rewards and before the
		// footer.
		EndGameWindowAnimationForMatchType overrriderAnim = GetCustomAnimationIfExist(_result.matchSnapshot.baseMatchName);
		if (overrriderAnim != null)
		{
			Sequence seq = overrriderAnim.CustomAnimation(_result);
			if (seq != null)
			{
				globalSequence.Append(seq);
			}
		}

		// Rounds modes list results per round through the scroll, so the single fighter template
		// is hidden.
		bool areRoundsMatch = _result.matchSnapshot.mode == MatchMode.ROUNDS || _result.matchSnapshot.mode == MatchMode.ROUNDS_HORDE || _result.matchSnapshot.mode == MatchMode.ROUNDS_SURVIVAL;
		Sequence roundsSequence = null;
		if (areRoundsMatch)
		{
			roundsSequence = endGameRoundsResultsScroll.GetRoundFightersSequence(_result);
			defaultFighterInfo.gameObject.SetActive(false);
		}
		else
		{
			roundsSequence = FightersSequence(_result, false);
		}

		Tween sequenceFooter = DOTween.To(() => { return footer.alpha; }, x => footer.alpha = x, 0, time).From();

		globalSequence.AppendInterval(0.2f);
		globalSequence.Append(sequenceFooter);
		globalSequence.Append(roundsSequence);

		globalSequence.Play();
		// This also runs when Skip forces completion, so the button reads as "next" either way.
		globalSequence.OnComplete(() =>
		{
			skipBtn.GetComponentInChildren<CustomLocalization>().SetKey("_NEXT");
			revengeButton.gameObject.SetActive(false);
		});

		if (RecordVideoManager.Instance.IsRecordVideoAvilable())
		{
			checkIfReplayAvailable = true;
		}
	}

	/// <summary>
	/// Unlike the live path, a replay shows no fixed rewards or custom animation, and it may offer
	/// revenge once the animation ends.
	/// </summary>
	private void EndMatchAnimationReplay(MatchResult _result)
	{
		globalSequence = DOTween.Sequence();

		float time = 0.3f;

		Tween sequenceHeader = DOTween.To(() => { return header.alpha; }, x => header.alpha = x, 0, time).From();
		globalSequence.Append(sequenceHeader);

		bool isWinner = _result.IAmTheWinner();

		Sequence winnerOrLoserSequence = null;
		if (isWinner)
		{
			winnerOrLoserSequence = WinnerSequence();
		}
		else
		{
			winnerOrLoserSequence = LoserSequence();
		}

		globalSequence.Join(winnerOrLoserSequence);

		if (isWinner)
		{
			SendTo(winParent.transform, finalShieldAnchor, 0.3f, 0.6f, globalSequence, false);
		}
		else
		{
			SendTo(loserParent.transform, finalShieldAnchor, 0.3f, 0.6f, globalSequence, false);
		}

		Tween sequenceFooter = DOTween.To(() => { return footer.alpha; }, x => footer.alpha = x, 0, time).From();

		Sequence roundsSequence = FightersSequence(_result, true);

		globalSequence.AppendInterval(0.2f);
		globalSequence.Append(sequenceFooter);
		globalSequence.Append(roundsSequence);

		globalSequence.Play();
		globalSequence.OnComplete(() =>
		{
			skipBtn.GetComponentInChildren<CustomLocalization>().SetKey("_NEXT");
			EnableRevengeIfPossible(_result);
		});
	}

	private void EnableRevengeIfPossible(MatchResult _result)
	{
		// Revenge is offered only for a lost multiplayer match whose summary is found, is not yet
		// avenged and matches the current version.
		if (!_result.IAmTheWinner() && _result.matchSnapshot.type == MatchTypes.MULTIPLAYER)
		{
			MatchResultSummary matchResultsSummary = GameFSM.gameData.GetMatchSummaryUsingMatchSnapshotId(_result.matchSnapshot.id);
			if (matchResultsSummary != null)
			{
				if (!matchResultsSummary.IsAvenged() && matchResultsSummary.IsCompatibleWithCurrentVersion())
				{
					revengeButton.gameObject.SetActive(true);
					revengeButton.OnClickEvent += (source) =>
					{
						CombatManager.Instance.ExitAndRevengeThisCombat(matchResultsSummary);
					};
				}
			}
		}
	}

	/// <summary>
	/// The sequence is killed so none of its callbacks fire after the window closes.
	/// </summary>
	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);

		if (globalSequence != null)
		{
			globalSequence.Kill();
		}

		CombatManager.Instance.GoToShowingChest();
	}

	void OnDestroy()
	{
		if (globalSequence != null)
		{
			globalSequence.Kill();
		}

		Skipped = false;
	}

	/// <summary>
	/// Skip returns true once any skip has happened, so the press that skips also closes the
	/// window.
	/// </summary>
	void OnNextTouch(GameObject _source)
	{
		if (Skip())
		{
			Close(true);
		}
	}

	bool Skip()
	{
		// Skipped is set before Complete, so the callbacks that Complete(true) fires see it and
		// stay silent. The method returns false only while no sequence exists and nothing has been
		// skipped.
		if (globalSequence != null && !Skipped)
		{
			Skipped = true;
			globalSequence.Complete(true);
		}
		return Skipped;
	}

	/// <summary>
	/// The right sword flies in first and the left sword 0.15 s later. Each impact plays the sword
	/// sound and shakes the shield toward a different side.
	/// </summary>
	public Sequence WinnerSequence()
	{
		loserParent.gameObject.SetActive(false);

		Sequence sequence = DOTween.Sequence();

		float time = 0.23f;

		CommonWinLoseAnimation(winnerShield, winnerText, winnerGlow, 0.4f, sequence, winnerShieldAppearSound);

		// From() sets the world start point; the sword travels from there to where it was placed
		// in the scene.
		Tween issuedLeftSwordMove = DOTween.To(() => { return rightSword.transform.position; }, x => rightSword.transform.position = x, Vector3.down * 3 + Vector3.right * 3, time).SetEase(Ease.InQuart).From().OnComplete(() =>
		{
			if (!Skipped)
			{
				SoundManager.Instance.Play2DSound(swordSound, SoundManager.SoundMangerAudiomixers.UI);
			}
			// The text is moved under the shield on the first impact so that later shakes move
			// both together.
			winnerText.transform.SetParent(winnerShield.transform, false);
			winnerShield.transform.DOShakePosition(0.15f, new Vector3(-13, 13, 0), 4, 10f, false);
		});

		Tween issuedRightSwordMove = DOTween.To(() => { return leftSword.transform.position; }, x => leftSword.transform.position = x, Vector3.down * 3 + Vector3.left * 3, time).SetEase(Ease.InQuart).From().OnComplete(() =>
		{
			if (!Skipped)
			{
				SoundManager.Instance.Play2DSound(swordSound, SoundManager.SoundMangerAudiomixers.UI);
			}
			winnerShield.transform.DOShakePosition(0.15f, new Vector3(13, 13, 0), 4, 10f, false);
		});

		Tween fadeOut = DOTween.ToAlpha(() => { return rightSword.color; }, x => rightSword.color = x, 0, time).From();
		Tween fadeOut2 = DOTween.ToAlpha(() => { return leftSword.color; }, x => leftSword.color = x, 0, time).From();

		winParent.gameObject.SetActive(true);

		sequence.Append(issuedLeftSwordMove);
		sequence.Join(fadeOut);

		sequence.Join(issuedRightSwordMove.SetDelay(0.15f));
		sequence.Join(fadeOut2.SetDelay(0.15f));

		// The jingle plays when the sequence is built, not when the sequence reaches this point;
		// Invoke starts the loop when the jingle's length has elapsed.
		SoundManager.Instance.Play2DSound(winnerJingle, SoundManager.SoundMangerAudiomixers.NONE_CATEGORY);
		Invoke("WinJingleLoop", winnerJingle.length);

		return sequence;
	}
	void WinJingleLoop()
	{
		SoundManager.Instance.Play2DSound(winnerJingleLoop, true, 1, 1, SoundManager.SoundMangerAudiomixers.NONE_CATEGORY, false);
	}

	public Sequence LoserSequence()
	{
		loserParent.gameObject.SetActive(true);
		winParent.gameObject.SetActive(false);

		Sequence sequence = DOTween.Sequence();

		CommonWinLoseAnimation(loserShield, loserText, loserGlow, 0.4f, sequence, loserShieldAppearSound);

		float time = 0.23f;
		// Holds the loser shield on screen for 0.23 s before the next step.
		sequence.AppendInterval(time);

		SoundManager.Instance.Play2DSound(loserJingle, SoundManager.SoundMangerAudiomixers.NONE_CATEGORY);

		return sequence;
	}

	/// <summary>
	/// The fame shown is the winner's fame after a win and the loser's fame after a loss, in red if
	/// it is negative, and 0 when the base match adds no fame.
	/// </summary>
	public Sequence FixedRewardsSequence(MatchResult _result, bool _win)
	{
		fixedRewardsParent.gameObject.SetActive(true);

		Sequence sequence = DOTween.Sequence();
		RewardsRegistry loadedFixedRewards = _result.GetLoadedFixedRewards();

		fame.SetActive(false);

		int fameEarned = 0;
		bool areFameRewardsEnabled = _result.matchSnapshot.LoadBaseMatch<BaseMatch>().addFame;
		if (_win && areFameRewardsEnabled)
		{
			fameEarned = _result.totalWinnerFame;
		}
		else if (!_win)
		{
			if (areFameRewardsEnabled)
			{
				if (_result.totalLoserFame < 0)
				{
					fameText.color = new Color(0.8f, 0.05f, 0.05f, 1);
				}

				fameEarned = _result.totalLoserFame;
			}
		}

		fameText.text = fameEarned.ToString();
		fameText.ArabicFix();

		// These two lists grow together, so index i of stuffPanels always matches rewards[i].
		List<GFFResourceIconPair> stuffPanels = new List<GFFResourceIconPair>();
		List<RewardCollection> rewards = new List<RewardCollection>();

		foreach (var typeRewards in loadedFixedRewards.rewards)
		{
			foreach (var rewardInCollection in typeRewards.Value)
			{
				GFFResourceIconPair stuffPanel = Instantiate(resourceIconpair);
				stuffPanel.gameObject.name = rewardInCollection.Key.name;
				stuffPanel.transform.SetParent(resourceIconpair.transform.parent, false);
				stuffPanel.Set(rewardInCollection.Value.quantity, rewardInCollection.Key.GetSprite());
				stuffPanel.gameObject.SetActive(false);

				stuffPanels.Add(stuffPanel);
				rewards.Add(rewardInCollection.Value);
			}
		}

		resourceIconpair.gameObject.SetActive(false);

		CanvasGroup rewardsGroup = fixedRewardsParent.GetComponent<CanvasGroup>();

		// The panel is hidden when there is nothing to show, but the tweens below are still built.
		if (stuffPanels.Count == 0 && fameEarned == 0)
		{
			fixedRewardsParent.SetActive(false);
		}

		float time = 0.3f;

		Tween issuedPrizesParentMove = DOTween.To(() => { return rewardsGroup.alpha; }, x => rewardsGroup.alpha = x, 0, time).From();

		sequence.Append(issuedPrizesParentMove);

		// deltaCount shifts reward indices when fame is present: fame and two rewards give indices
		// 0, 1 and 2; two rewards alone give 0 and 1.
		int deltaCount = 0;
		if (fameEarned != 0)
		{
			FixedRewardAppear(fame, fameAudioClip, deltaCount, sequence, _win);
			deltaCount++;
		}
		for (int i = 0; i < stuffPanels.Count; i++)
		{
			FixedRewardAppear(stuffPanels[i].gameObject, rewards[i].rewardType.GetAudioClip(), i + deltaCount, sequence, _win);
		}

		return sequence;
	}

	/// <summary>
	/// Each fighter in the attacker's merged results gets a clone of the template, started from
	/// that fighter's live world position. The clones' sequences are joined in parallel and
	/// staggered by delayBetweenFighters.
	/// </summary>
	public Sequence FightersSequence(MatchResult _result, bool _isReplay)
	{
		Sequence sequence = DOTween.Sequence();

		int i = 0;
		MatchSnapshot.MatchPlayerInfo attackerInfo = _result.GetAttackerInfo();
		Dictionary<string, MatchResult.FighterResult> attackerFighterResult = _result.GetMergeRoundsFighterResults(attackerInfo.id);
		foreach (var pair in attackerFighterResult)
		{
			MatchResult.FighterResult fighterResult = pair.Value;
			FighterData fighterData = attackerInfo.GetFighter(pair.Key);

			EndGameFighterInfo fighterNext = Instantiate(defaultFighterInfo);
			fighterNext.transform.SetParent(defaultFighterInfo.transform.parent, false);

			AbstractFighter fighter = CombatManager.Instance.GetFighter(pair.Key, true);

			Sequence singleFighterSequence = null;
			if (!_isReplay)
			{
				singleFighterSequence = fighterNext.Initialize(fighterData, fighterResult, fighter.transform.position, i);
			}else
			{
				singleFighterSequence = fighterNext.InitializeForReplay(fighterData, fighterResult, fighter.transform.position, i);
			}
			sequence.Join(singleFighterSequence.SetDelay(delayBetweenFighters * i));

			i++;
		}

		defaultFighterInfo.gameObject.SetActive(false);

		return sequence;
	}

	void FinishAnimation()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Text and shield scale down from 1.5x and fade in; the shield starts 0.05 s later, so both
	/// finish at _time. The glow then fades in over half the time while it pulses to 1.5x and back.
	/// </summary>
	public void CommonWinLoseAnimation(Image _shield, Text _text, Image _glow, float _time, Sequence _sequence, AudioClip _shieldAppearSound)
	{
		float time = _time;

		float TransitionTime = 0.05f;

		_glow.gameObject.SetActive(false);

		// The 1.5x start scale is taken from the current scale when this line runs.
		Tween textAnim = DOTween.To(() => { return _text.transform.localScale; }, x => _text.transform.localScale = x, _text.transform.localScale * 1.5f, time).From().SetEase(Ease.OutBounce);
		Tween textAnim2 = DOTween.ToAlpha(() => { return _text.color; }, x => _text.color = x, 0, time).From();

		Tween shieldAnim = DOTween.To(() => { return _shield.transform.localScale; }, x => _shield.transform.localScale = x, _shield.transform.localScale * 1.5f, time - TransitionTime).From().SetDelay(TransitionTime).SetEase(Ease.OutBounce);
		Tween missingGlowBackFlash = DOTween.ToAlpha(() => { return _shield.color; }, x => _shield.color = x, 0, time - TransitionTime).From().SetDelay(TransitionTime);

		float glowTime = time / 2;
		Tween glowAnim2 = DOTween.ToAlpha(() => { return _glow.color; }, x => _glow.color = x, 0, glowTime).From().OnStart(() =>
		{
			_glow.gameObject.SetActive(true);
		});

		Tween glowScale = null;
		glowScale = DOTween.To(() => { return _glow.transform.localScale; }, x => _glow.transform.localScale = x, _glow.transform.localScale * 1.5f, glowTime).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
		{
			// After the first yoyo step the glow is at its largest, which is when the shield sound
			// plays.
			int currentLoop = glowScale.CompletedLoops();

			if (currentLoop == 1)
			{
				if (!Skipped)
				{
					SoundManager.Instance.Play2DSound(_shieldAppearSound, SoundManager.SoundMangerAudiomixers.UI);
				}
			}
		});

		_sequence.Append(textAnim);
		_sequence.Join(textAnim2);

		_sequence.Join(shieldAnim);
		_sequence.Join(missingGlowBackFlash);

		_sequence.Append(glowAnim2);

		_sequence.Join(glowScale);
	}

	/// <summary>
	/// With _join true, both tweens start together with the sequence's last appended step.
	/// Otherwise the move is appended after everything already queued, and the scale runs together
	/// with it.
	/// </summary>
	public void SendTo(Transform _who, Transform _destination, float _time, float _scaleMultiplier, Sequence _sequence, bool _join = true)
	{
		Tween pos = DOTween.To(() => { return _who.position; }, x => _who.position = x, _destination.position, _time).SetEase(Ease.OutQuart);
		Tween sca = DOTween.To(() => { return _who.localScale; }, x => _who.localScale = x, _destination.localScale * _scaleMultiplier, _time).SetEase(Ease.OutQuart);

		if (_join)
		{
			_sequence.Join(pos);
			_sequence.Join(sca);
			return;
		}

		_sequence.Append(pos);
		_sequence.Join(sca);
	}

	/// <summary>
	/// Index 0 joins the panel fade. Each later icon is appended after the previous one and
	/// followed by a pause of about 0.133 s.
	/// </summary>
	private void FixedRewardAppear(GameObject _icon, AudioClip _audioClip, int i, Sequence _sequence, bool _win)
	{
		CanvasGroup group = _icon.GetComponent<CanvasGroup>();
		float appearTime = 0.2f;

		// The icon is activated only when its fade begins, so it stays hidden until its turn.
		Tween appearAnim = DOTween.To(() => { return group.alpha; }, x => group.alpha = x, 0, appearTime).From().OnStart(() => _icon.SetActive(true));

		Tween anim = DOTween.To(() => { return group.transform.localScale; }, x => group.transform.localScale = x, Vector3.one * 1.5f, appearTime).From().OnComplete(() =>
		{
			if (Skipped)
			{
				return;
			}

			SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.UI);
			ParticleSystemManager.Instance.Emit(positiveParticles.gameObject, _icon.transform.position, true);
			if (_win)
			{
				// These shake and glow tweens run on their own outside the sequence, so Skip does
				// not complete them.
				DOTween.Shake(() => _icon.transform.parent.position, x => _icon.transform.parent.position = x, appearTime, 0.1f, 2, 5f, true);
				DOTween.To(() => winnerGlow.transform.localScale, x => winnerGlow.transform.localScale = x, winnerGlow.transform.localScale * 1.5f, appearTime / 1.5f).SetLoops(2, LoopType.Yoyo);
			}
		});

		if (i == 0)
		{
			_sequence.Join(appearAnim);
		}
		else
		{
			_sequence.Append(appearAnim);
		}

		_sequence.Join(anim);

		if (i != 0)
		{
			_sequence.AppendInterval(appearTime / 1.5f);
		}
	}

	/// <summary>
	/// A linear search by exact string match that returns null when no entry matches.
	/// </summary>
	public EndGameWindowAnimationForMatchType GetCustomAnimationIfExist(string _matchType)
	{
		EndGameWindowAnimationForMatchType customAnimation = null;
		for (int i = 0; i < custonAnimationsForMatchTypes.Length; i++)
		{
			CustomAnimationsForMatchTypes customAnimationForMatchType = custonAnimationsForMatchTypes[i];
			if (customAnimationForMatchType.matchType == _matchType)
			{
				customAnimation = customAnimationForMatchType.customAnimation;
				break;
			}
		}

		return customAnimation;
	}
}
