/*
 * Shows the rewards of a RewardsRegistry as cards inside a scroll view, either all at once with a
 * timed DOTween sequence (OpenAndShowAll) or one card per call (OpenOneByOne, then
 * ShowNextReward). Both paths pass through CommonOpen, which stores the registry and resets the
 * shown-card counter. InstantiateRewardsInfo then builds one card per reward whose type has a
 * prefab. The counter showedRewardIndex is shared by ShowNextReward, HideLastReward and
 * GetRewardsLeftToOpen. Claiming checks the registry for errors, can ask the user through an
 * errors window, then claims and saves or stores the rewards as pending; every exit goes through
 * Close, which destroys the cards and raises OnClose.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public partial class ChestRewardsWindow : MonoBehaviour
{
	public delegate void OnCloseHandler();
	/// <summary>
	/// Raised at the end of Close, after the cards are destroyed.
	/// </summary>
	public event OnCloseHandler OnClose;

	/// <summary>
	/// Card prefabs, one per reward type; InstantiateRewardsInfo picks one by the reward's exact
	/// runtime type, and both statue types share statueRewardInfo.
	/// </summary>
	[ExposeField]
	[SerializeField]
	private ChestRewardInfo resourceRewardInfo;
	[SerializeField]
	private ChestRewardInfo orbRewardInfo;
	[SerializeField]
	private ChestRewardInfo equipableRewardInfo;
	[SerializeField]
	private ChestRewardInfo statueRewardInfo;
	[SerializeField]
	private ChestRewardInfo consumableRewardInfo;
	[SerializeField]
	private ChestRewardInfo tintRewardInfo;

	[SerializeField]
	private RebornButton claimBtn;
	[SerializeField]
	private RebornButton notNowBtn;


	/// <summary>
	/// Prefab only; Awake creates the single instance that is used, parented under this window.
	/// </summary>
	[SerializeField]
	private ApplyRewardsErrorsWindow errorsWindow;
	private ApplyRewardsErrorsWindow errorsWindowInstance;

	[SerializeField]
	private ScrollRect scroll;
	/// <summary>
	/// Cards created for the current registry, in registry order with unmatched types left out;
	/// emptied by ClearAllRewards.
	/// </summary>
	private List<ChestRewardInfo> rewardsList = new List<ChestRewardInfo> ();
	private RewardsRegistry rewardsRegistry;

	/// <summary>
	/// Gap appended after each card in the quick sequences.
	/// </summary>
	private float timeBetweenRewards;
	[SerializeField]
	public float quickAppearTime = 0.4f;
	/// <summary>
	/// Main reveal sequence; one-by-one mode replaces it on each card, and FinishCurrentAnimation
	/// sets it to null.
	/// </summary>
	private Sequence currentSequence;
	/// <summary>
	/// Separate sequence for HideLastReward, so hiding does not add to the reveal sequence.
	/// </summary>
	private Sequence canvasGroupSequence;
	[SerializeField]
	private RectTransform oneByOneCardSpawnPoint;
	public float oneByOneMoveTime = 0.25f;

	/// <summary>
	/// True from the start of a special card's reveal until its flip completes; read by
	/// PlayingAnimationIsSpecial.
	/// </summary>
	private bool currentAnimationIsSpecial;
	/// <summary>
	/// Set by FinishCurrentAnimation before it completes the sequence, so the flip callback can
	/// pass false as the last AppearEndsFxs argument.
	/// </summary>
	private bool animationSkipped;

	private string openFrom;
	/// <summary>
	/// Blocks a second TryToClaim while the errors window is waiting for an answer.
	/// </summary>
	private bool claiming = false;

	/// <summary>
	/// Number of cards revealed so far, which is also the index of the next card to reveal.
	/// </summary>
	private int showedRewardIndex = 0;

	private void Awake()
	{
		// The window deactivates itself right after creating the errors window, so it stays hidden
		// until one of the Open methods is called.
		errorsWindowInstance = Instantiate (errorsWindow);
		errorsWindowInstance.gameObject.SetActive(false);
		gameObject.SetActive(false);
		errorsWindowInstance.transform.SetParent (transform, false);
	}

	protected void OnEnable ()
	{
		// Paired with the removals in OnDisable, so each button has one handler while the window
		// is active.
		claimBtn.OnClickEvent += TryToClaimNowButton;
		notNowBtn.OnClickEvent += NotNowClickEvent;
	}

	protected void OnDisable ()
	{
		claimBtn.OnClickEvent -= TryToClaimNowButton;
		notNowBtn.OnClickEvent -= NotNowClickEvent;
	}

	public bool IsOpen ()
	{
		return gameObject.activeSelf;
	}

	private void CommonOpen (RewardsRegistry _rewardsRegistry, string _from)
	{
		gameObject.SetActive(true);

		if (CityHud.Instance != null) {
			CityHud.Instance.TogglePiggyBankButton (false);
		}

		//to prevent a single click to damage city hud button pannel under
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;

		openFrom = _from;
		rewardsRegistry = _rewardsRegistry;

		// Restarting at 0 makes the first ShowNextReward reveal card 0.
		showedRewardIndex = 0;

		int numberOfRewards = _rewardsRegistry.GetTotalNumberOfRewards (true);

		scroll.normalizedPosition = Vector2.zero;
	}

	/// <summary>
	/// Cards are built with error checks on while equipable and consumable rewards reserve space,
	/// and that setting is switched off again right after building. showClaimButtons decides
	/// whether the two buttons are shown.
	/// </summary>
	public virtual void OpenAndShowAll(RewardsRegistry _rewardsRegistry, string _from, float _delay = 0f, bool _quick = true)
	{
		CommonOpen (_rewardsRegistry, _from);

		currentSequence = DOTween.Sequence().SetId(this);

		if (showClaimButtons) {
			claimBtn.gameObject.SetActive (true);
			notNowBtn.gameObject.SetActive (true);
		} else {
			claimBtn.gameObject.SetActive (false);
			notNowBtn.gameObject.SetActive (false);
		}
		EquipableReward.ToggleReserveSpaceWhenCanApplyReward (true);
		ConsumableReward.ToggleReserveSpaceWhenCanApplyReward (true);
		InstantiateRewardsInfo (_rewardsRegistry, true);
		EquipableReward.ToggleReserveSpaceWhenCanApplyReward (false);
		ConsumableReward.ToggleReserveSpaceWhenCanApplyReward (false);

		QuickShowRewards (_delay, _quick);
	}

	/// <summary>
	/// Returns how many cards are still hidden after the first one is revealed; with 3 cards it
	/// returns 2, and with none it returns 0.
	/// </summary>
	public virtual int OpenOneByOne (RewardsRegistry _rewardsRegistry, string _from)
	{
		CommonOpen (_rewardsRegistry, _from);
		claimBtn.gameObject.SetActive(false);
		notNowBtn.gameObject.SetActive(false);
		InstantiateRewardsInfo (_rewardsRegistry, false);

		return ShowNextReward ();
	}

	/// <summary>
	/// Clears the cards before raising OnClose, so listeners see an empty window.
	/// </summary>
	public void Close()
	{
		if (CityHud.Instance != null)
			CityHud.Instance.TogglePiggyBankButton (true);
		gameObject.SetActive (false);

		ClearAllRewards ();

		if (OnClose != null)
			OnClose ();
	}

	/// <summary>
	/// Builds the whole reveal into currentSequence after an initial delay, then marks every card
	/// as shown, so GetRewardsLeftToOpen returns 0 and HideLastReward targets the last card.
	/// </summary>
	private void QuickShowRewards (float _initialDelay, bool _quick)
	{
		currentSequence.AppendInterval (_initialDelay);

		for (int i = 0; i < rewardsList.Count; ++i)
		{
			ChestRewardInfo reward = rewardsList[i];

			if (_quick)
				DoQuickRewardAnim (i, reward);
			else
				DoQuickRewardAnimWithTurn (i, reward);
		}

		showedRewardIndex = rewardsList.Count;
	}

	public void HideLastReward()
	{

		// Nothing to hide while no card has been shown; showedRewardIndex is not reduced, so
		// another call targets the same card.
		int rewardToHideIndex = showedRewardIndex - 1;
		if (rewardToHideIndex < 0)
			return;

		ChestRewardInfo rewardToHide = rewardsList[rewardToHideIndex];

		CanvasGroup rewardToHideCanvasGroup = rewardToHide.GetComponent<CanvasGroup> ();

		// Both sequences are forced to their end first, so the card is in its final state before
		// it fades.
		if (currentSequence != null)
		{
			currentSequence.Complete (true);
		}

		if (canvasGroupSequence != null)
		{
			canvasGroupSequence.Complete (true);
		}

		Tween fadeTween = rewardToHideCanvasGroup.DOFade (0, quickAppearTime).OnComplete (() =>
			{
				rewardToHide.gameObject.SetActive (false);
			});

		Tween moveTween = rewardToHide.transform.DOLocalMove (rewardToHide.transform.localPosition + Vector3.up * 300, quickAppearTime);

		float angle = 30;

		// Cards tilt in alternate directions: index 2 adds 30 degrees and index 1 adds -30.
		if (rewardToHideIndex % 2 != 0) 
		{
			angle = -30;
		}

		Tween rotateTween = rewardToHide.transform.DORotate (Vector3.forward * angle, quickAppearTime, RotateMode.LocalAxisAdd); 


		// The fade, the 300-unit rise and the tilt run together over quickAppearTime, and the card
		// is deactivated when the fade ends.
		canvasGroupSequence = DOTween.Sequence();
		canvasGroupSequence.Append (fadeTween);
		canvasGroupSequence.Join (moveTween);
		canvasGroupSequence.Join (rotateTween);
		canvasGroupSequence.Play ();
	}

	public int ShowNextReward ()
	{
		int rewardsLeft = 0;

		// The loop runs at most once, so each call reveals at most one card. Example: with 3 cards
		// and index 0, it reveals card 0, the index becomes 1, and it returns 2.
		for (int i = 0; i < 1; ++i)
		{
			animationSkipped = false;

			if (showedRewardIndex >= rewardsList.Count)
				break;

			ChestRewardInfo reward = rewardsList[showedRewardIndex];

			DoShowOneRewardAnim (showedRewardIndex, reward);

			showedRewardIndex++;

			rewardsLeft = rewardsList.Count - showedRewardIndex;
		}

		return rewardsLeft;
	}

	private void DoQuickRewardAnim (int _index, ChestRewardInfo _reward)
	{
		ChestRewardInfo reward = _reward;

		// The card becomes active at once, but its content is only refreshed and revealed when the
		// sequence reaches the callback.
		reward.gameObject.SetActive (true);

		currentSequence.AppendCallback(() =>
			{
				reward.Refresh ();

				if (reward.HasAppearAnimation ())
					reward.AppearEndsFxs (true, false, true);
				reward.HideElements (false);

				reward.border.enabled = true;
				reward.backImage.gameObject.SetActive (false);
			});
		currentSequence.AppendInterval (timeBetweenRewards);
	}

	private void DoQuickRewardAnimWithTurn (int _index, ChestRewardInfo _reward)
	{
		ChestRewardInfo reward = _reward;
		reward.gameObject.SetActive (true);

		if (reward.HasAppearAnimation ()) {
			// A flip to 270 degrees on Y and back, 0.2s each. The face is revealed at the
			// midpoint, when the card is edge-on.
			Tween rotateTween = reward.transform.DORotate (Vector3.up * 270, 0.2f).OnStart(() => 
				{
					reward.Refresh ();
				}).OnComplete(() =>
					{
						reward.AppearEndsFxs (true, true, true);
						reward.HideElements (false);

						reward.border.enabled = true;
						reward.backImage.gameObject.SetActive (false);
					});

			Tween returnRotateTween = reward.transform.DORotate (Vector3.zero, 0.2f); 

			currentSequence.Append(rotateTween);
			currentSequence.Append(returnRotateTween);
		} else {
			currentSequence.AppendCallback(() =>
				{
					reward.Refresh ();

					reward.AppearEndsFxs (false, true, true);
					reward.HideElements (false);

					reward.border.enabled = true;
					reward.backImage.gameObject.SetActive (false);
				});
		}
		currentSequence.AppendInterval (timeBetweenRewards);
	}

	private void DoShowOneRewardAnim (int _index, ChestRewardInfo _reward)
	{
		ChestRewardInfo reward = _reward;

		// Replaces any earlier sequence without killing it.
		currentSequence = DOTween.Sequence();

		reward.gameObject.SetActive (true);

		reward.transform.SetParent (oneByOneCardSpawnPoint, false);
		reward.transform.localPosition = Vector2.zero;

		Vector3 endScale = reward.transform.localScale;

		// With From(), each tween runs from the given value to the current one. The card rises
		// from 200 units below the spawn point, grows from 0.5 scale and untwists 30 degrees, and
		// its content refreshes once it arrives.
		Tween moveTween = reward.transform.DOLocalMove (reward.transform.localPosition + Vector3.down * 200, oneByOneMoveTime).SetEase(Ease.OutQuint).From().OnComplete(() =>
		{
			reward.Refresh ();
		});

		Tween scaleTween = reward.transform.DOScale (0.5f, oneByOneMoveTime).SetEase(Ease.OutQuint).From();

		Tween rotateTween = reward.transform.DORotate (Vector3.forward * 30, oneByOneMoveTime, RotateMode.LocalAxisAdd).From();

		CanvasGroup backImageCanvasGroup = reward.backImage.GetComponent<CanvasGroup>();

		currentSequence.Append(moveTween);
		currentSequence.Join(scaleTween);
		currentSequence.Join(rotateTween);

		if (reward.HasAppearAnimation ())
		{
			if (reward.IsSpecial ())
			{
				currentAnimationIsSpecial = true;

				float totalSpecialAnimationTime = reward.GetSpecialAnimationLength ();

				currentSequence.AppendCallback(() =>
				{
					reward.SpecialAnimation();
				});

				// The interval as long as the special animation delays the flip until that
				// animation is over.
				currentSequence.AppendInterval (totalSpecialAnimationTime);
			}

			Tween halfRotation = reward.transform.DORotate (Vector3.up * 270, 0.2f).OnComplete(() =>
			{
				reward.HideElements (false);
				reward.border.enabled = true;
				reward.AppearEndsFxs (true, true, !animationSkipped);
				reward.backImage.gameObject.SetActive (false);
				currentAnimationIsSpecial = false;
			});

			Tween returnRotation = reward.transform.DORotate (Vector3.zero, 0.2f);

			currentSequence.Append(halfRotation);
			currentSequence.Append(returnRotation);
		}
		else
		{
			// Alpha is reset to 1 so the back image fades in full even if it was faded before; the
			// elements appear when the fade starts.
			backImageCanvasGroup.alpha = 1;

			Tween fadeTween = backImageCanvasGroup.DOFade (0, quickAppearTime).OnStart(() =>
			{
				reward.HideElements (false);

				reward.border.enabled = true;
			}).OnComplete (() =>
			{
				reward.backImage.gameObject.SetActive (false);
				reward.AppearEndsFxs (false, true, false);
			});

			currentSequence.Append(fadeTween);
		}
	}

	public bool IsAnimationStillPlaying()
	{
		return currentSequence != null && currentSequence.IsPlaying();
	}

	public void FinishCurrentAnimation()
	{
		if (IsAnimationStillPlaying ()) 
		{
			animationSkipped = true;
			// Completing with callbacks runs the pending reveal callbacks now, so the card ends
			// fully revealed.
			currentSequence.Complete (true);

			currentSequence = null;
		}
	}

	public bool PlayingAnimationIsSpecial()
	{
		return IsAnimationStillPlaying () && currentAnimationIsSpecial;
	}

	public void ClearAllRewards()
	{
		// Sequences are killed before the cards are destroyed, so no tween keeps running on a
		// destroyed object.
		if (currentSequence != null)
			currentSequence.Kill ();

		currentSequence = null;

		if (canvasGroupSequence != null)
			canvasGroupSequence.Kill ();

		canvasGroupSequence = null;

		foreach (ChestRewardInfo reward in rewardsList)
		{
			Destroy (reward.gameObject);
		}

		rewardsList.Clear ();
	}

	private void InstantiateRewardsInfo (RewardsRegistry _rewardsRegistry, bool _checkForErrors)
	{
		List<RewardCollection> openRewards = _rewardsRegistry.GetAllRewardsInOrder();

		for (int i = 0; i < openRewards.Count; i++)
		{
			RewardCollection reward = openRewards [i];

			ChestRewardInfo rewardInfo = null;

			// Matching uses the exact type, so a subclass of these types gets no card. Rewards
			// without a match are skipped, and i still counts registry entries.
			if (reward.rewardType.GetType () == typeof(ResourceReward))
				rewardInfo = resourceRewardInfo;
			else if (reward.rewardType.GetType () == typeof(OrbReward))
				rewardInfo = orbRewardInfo;
			else if (reward.rewardType.GetType () == typeof(EquipableReward))
				rewardInfo = equipableRewardInfo;
			else if (reward.rewardType.GetType () == typeof(StatueSO))
				rewardInfo = statueRewardInfo;
			else if (reward.rewardType.GetType () == typeof(GroupUnlockStatueSO))
				rewardInfo = statueRewardInfo;
			else if (reward.rewardType.GetType () == typeof(ConsumableReward))
				rewardInfo = consumableRewardInfo;
			else if (reward.rewardType.GetType () == typeof(TintReward))
				rewardInfo = tintRewardInfo;

			if (rewardInfo != null)
				SetupBasedOnRewardType(reward, rewardInfo, i, _checkForErrors);
		}

		// The layout is rebuilt first so the content width compared below is up to date.
		LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content);

		// Content wider than the view is anchored and pivoted on its left edge so it scrolls from
		// the start; otherwise it is centred.
		if (scroll.GetComponent<RectTransform>().rect.width < scroll.content.rect.width)
		{
			scroll.content.anchorMax = new Vector2 (0, .5f);
			scroll.content.anchorMin = new Vector2 (0, .5f);
			scroll.content.pivot = new Vector2 (0, .5f);
		}
		else
		{
			scroll.content.anchorMax = new Vector2 (.5f, .5f);
			scroll.content.anchorMin = new Vector2 (.5f, .5f);
			scroll.content.pivot = new Vector2 (.5f, .5f);
		}

		// All cards start hidden, and the reveal methods activate them one by one.
		rewardsList.ForEach (info => info.gameObject.SetActive (false));
	}

	private void SetupBasedOnRewardType (RewardCollection _reward, ChestRewardInfo _infoPrefab, int _index, bool _checkForErrors)
	{
		ChestRewardInfo info = Instantiate (_infoPrefab);
		Transform parent = scroll.content;
		info.transform.SetParent (parent, false);
		// Card name is "index - reward", for example "0 - " followed by the reward's ToString.
		info.name = string.Format("{0} - {1}", _index, _reward.ToString ());	

		BravoExtensionMethods.MoveToLayer (info.transform, parent.gameObject.layer);

		info.Initialize (_reward, false, _checkForErrors);

		rewardsList.Add (info);
	}

	public void TryToClaim (bool _cantClaimShowWindow=true)
	{
		if (claiming)
			return;

		claiming = true;

		// A null array means no errors, so the rewards are claimed and the window closed at once.
		string[] errors = rewardsRegistry.CheckApplyRewardErrors ();

		if (errors != null)
		{
			if (_cantClaimShowWindow)
			{
				// The user can claim anyway or refuse, and refusing takes the same path as the Not
				// Now button. claiming is reset on both branches.
				errorsWindowInstance.Open (errors, (bool _claimAnyway) =>
				{
					if (_claimAnyway)
					{
						claiming = false;
						Claim ();

						Close ();
					}
					else
					{
						claiming = false;
						NotNowClickEvent(notNowBtn.gameObject);
					}
				});
			}
			else
			{
				claiming = false;
				NotNowClickEvent(notNowBtn.gameObject);
			}
		}
		else
		{
			claiming = false;

			Claim ();

			Close ();
		}
	}

	private void TryToClaimNowButton (GameObject _source)
	{
		if (currentSequence != null) 
		{
			// Complete() without arguments moves the sequence to its end without running its
			// callbacks.
			currentSequence.Complete ();
		}

		TryToClaim ();
	}

	private void NotNowClickEvent (GameObject _source)
	{
		if (currentSequence != null) 
		{
			currentSequence.Complete (false);
		}

		// Unclaimed rewards are stored as pending before the window closes.
		rewardsRegistry.StoreInPendingRewards ();

		Close ();
	}

	private void Claim()
	{
		// Checked before claiming; if the registry was already stored, it is removed after the
		// claim, then the game is saved.
		bool rewardsAlreadyExisted = GameFSM.gameData.IsRewardRegistryAlreadyStored(rewardsRegistry);
		rewardsRegistry.TryToClaimAllRewards (openFrom, true, scroll.transform);

		if (rewardsAlreadyExisted)
			GameFSM.gameData.RemoveRewardsReigstry(rewardsRegistry);

		SaveGameManager.Instance.SaveGame ();
	}

	public int GetRewardsLeftToOpen(bool _includeQuantities=false)
	{
		int rewardsLeftToOpen = 0;

		// With quantities, each remaining card counts as its registry amount. Example: two hidden
		// cards with amounts 3 and 1 give 4, against 2 without quantities.
		if (_includeQuantities) {
			for (int i = showedRewardIndex; i < rewardsList.Count; i++) {
				RewardSO rewardSO = rewardsList [i].Reward.rewardType;
				rewardsLeftToOpen += 1 * rewardsRegistry.GetNumberOfRewards (rewardSO);
			}
		} else {
			rewardsLeftToOpen = rewardsList.Count - showedRewardIndex;
		}
	
		return rewardsLeftToOpen;
	}
}
