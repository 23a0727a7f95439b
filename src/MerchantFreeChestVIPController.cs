/*
 * Runs a VIP-only free chest: it spawns the chest prefab under an anchor, then switches between a
 * locked state with a countdown label and an unlocked state with an animated chest and extra
 * objects shown. Clicks come through the chest's events. When locked, a click shows an error. When
 * unlocked, a VIP player's click opens the chest and anyone else is offered a VIP advert. After
 * the open event and a short delay, a reward is generated, the next unlock time is stored in game
 * data and the rewards window opens. Closing that window re-evaluates the state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public class MerchantFreeChestVIPController : MonoBehaviour
{
	[SerializeField] private string m_chestPath = "ChestObjects/jewelery_drop_vip";
	[SerializeField] private GameObject[] m_activeObjectsWhenChestIsUnlocked;
	[SerializeField] private Text m_timeLeftLabel;
	[SerializeField] private Transform m_chestAnchor;
	[SerializeField] private ChestRewardSO m_chestRewardSO;

	enum States { LOCKED, UNLOCKED }

	private States m_currentState;
	private ChestController m_chest;
	private ChestRewardGenerator m_rewardGenerator = new ChestRewardGenerator();

	void Awake ()
	{
		// Awake runs before OnEnable, so the chest instance is created here before OnEnable
		// subscribes to its events.
		ChestController loadedPrefab = Resources.Load<ChestController>(m_chestPath);

		if (loadedPrefab != null) {
			m_chest = Instantiate(loadedPrefab);
			m_chest.transform.SetParent(m_chestAnchor, false);
			m_chest.transform.localPosition = Vector3.zero;
			m_chest.transform.localRotation = Quaternion.identity;

			ChoosePropperState();
		}
	}

	void OnEnable ()
	{
		m_chest.OnChestCkicled += ChestClicked;
		m_chest.OnChestOpened += ChestOpened;
	}

	void OnDisable ()
	{
		m_chest.OnChestCkicled -= ChestClicked;
		m_chest.OnChestOpened -= ChestOpened;
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(m_chestAnchor.transform.position, 0.5f);
	}

	float timeCounter;

	void Update ()
	{
		if (GameFSM.gameData == null)
			return;

		if (m_chest != null)
		{
			// Mutes the chest for non-VIP players; this runs every frame, so a change in VIP
			// status is picked up without a state change.
			m_chest.SetChestOnMute(!GameFSM.gameData.GetImVIP());
		}

		if (m_currentState == States.LOCKED)
		{
			// Accumulates frame time so the server-time check runs about once a second; at 60 fps,
			// roughly 60 frames pass between checks and the counter resets to 0 on the frame it
			// reaches 1.
			timeCounter += Time.deltaTime;
			if (timeCounter >= 1)
				timeCounter = 0;
			else
				return;

			if (TimeManager.Instance != null)
			{
				DateTime currentTime = TimeManager.Instance.GetServerTime();
				float timeLeft = 0;

				bool isChestUnlocked = GameFSM.gameData.TimeLeftToFreeVIPChest(currentTime, out timeLeft);

				UpdateTimeLeft(timeLeft);

				if (isChestUnlocked)
					UnlockChest();
			}
		}
	}

	void ChoosePropperState()
	{
		// Spectators get no label and no state change, so m_currentState keeps its default value,
		// LOCKED.
		if (GameFSM.Instance.isSpectator)
		{
			m_timeLeftLabel.gameObject.SetActive(false);
			return;
		}

		DateTime currentTime = TimeManager.Instance.GetServerTime();

		float timeLeft = 0;

		bool isChestUnlocked = GameFSM.gameData.TimeLeftToFreeVIPChest(currentTime, out timeLeft);

		if (isChestUnlocked)
			UnlockChest();
		else
			LockCheckUntilTimeEnds(timeLeft);
	}

	void UnlockChest ()
	{
		// The chest animator runs only while unlocked; the locked path turns it off.
		m_currentState = States.UNLOCKED;

		m_timeLeftLabel.gameObject.SetActive(false);

		m_chest.Animator.enabled = true;
		m_chest.ResetChest();

		for (int i = 0; i < m_activeObjectsWhenChestIsUnlocked.Length; i++)
		{
			m_activeObjectsWhenChestIsUnlocked[i].SetActive(true);
		}
	}

	void LockCheckUntilTimeEnds (float timeLeft)
	{
		m_currentState = States.LOCKED;

		m_chest.ResetChest();

		m_chest.Animator.enabled = false;

		m_timeLeftLabel.gameObject.SetActive(true);

		UpdateTimeLeft(timeLeft);

		for (int i = 0; i < m_activeObjectsWhenChestIsUnlocked.Length; i++)
		{
			m_activeObjectsWhenChestIsUnlocked[i].SetActive(false);
		}
	}

	void UpdateTimeLeft (float timeLeft)
	{
		// Applies the same spectator rule as ChoosePropperState, so the label text is never
		// written for spectators.
		if (GameFSM.Instance.isSpectator)
			return;

		m_timeLeftLabel.text = Task<TaskTypes>.GetFormatedDate(timeLeft);
	}

	RewardsRegistry GenerateRewardAndCollectChest ()
	{
		ChestReward.ChestRewardInfo chestRewardInfo = m_chestRewardSO.GetChestReward();

		int averageLevel = GameFSM.gameData.GetFightersAverageMetalevel();
		RewardsRegistry rewardRegistry = m_rewardGenerator.GenerateReward(chestRewardInfo, averageLevel, m_chestPath, true, true);
		DateTime callTime = TimeManager.Instance.GetServerTime();

		// Debug and developer-menu builds use a 60-second cooldown instead of one day (86400 s =
		// 24 h). For example, a call at 12:00:00 sets the next unlock to 12:01:00, or to 12:00:00
		// the next day.
		bool shortCooldown = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
		float timeToAdd = shortCooldown ? 60f : 86400f;
		DateTime afterDateTime = callTime.AddSeconds(timeToAdd);
		GameFSM.gameData.SetTimeLeftToFreeVIPChest(afterDateTime);

		return rewardRegistry;
	}

	void ChestClicked (ChestController _chest)
	{
		if (Tutorial.Instance.IsSomeTutorialActive())
			return;

		if (GameFSM.Instance.isSpectator)
			return;

		if (m_currentState == States.LOCKED)
		{
			string toShow = RebornLocalization.Get("VIP_CHEST_TIME_OPEN_ERROR");
			ErrorMessageManager.Instance.ShowError(toShow);
		}
		else
		{
			DateTime currentTime = TimeManager.Instance.GetServerTime();
			float timeLeft = 0;

			bool isChestUnlocked = GameFSM.gameData.TimeLeftToFreeVIPChest(currentTime, out timeLeft);

			// Checks the stored time against the server clock again, because the UNLOCKED flag is
			// not revalidated until ChoosePropperState runs.
			if (!isChestUnlocked) 
				return;

			if (GameFSM.gameData.GetImVIP())
				_chest.Open();
			else
			{
				EventTracker.Instance.UIInteraction("Become VIP clicked", "Daily Chest", "3DButton");
				CityHud.Instance.freeChestForVIPAdvertWindow.Open(AdvertWindowClosed);
			}
		}
	}

	void AdvertWindowClosed (bool _yesButtonPressed)
	{
		if (_yesButtonPressed)
			ShopManager.Instance.OpenShopWindows(ShopOpenModes.VIP, "Free Merchant Chest VIP");
	}

	void ChestOpened (ChestController _chestController)
	{
		EventTracker.Instance.VIPChestOpened();
		StartCoroutine(DelayedChestOpened());
	}

	IEnumerator DelayedChestOpened ()
	{
		// The reward is generated and the window opened 0.8 seconds after the chest's open event.
		yield return new WaitForSeconds(0.8f);

		RewardsRegistry reward = GenerateRewardAndCollectChest();

		CityHud.Instance.OpenMerchantsRewardsWindow(reward, m_chestPath);
		// The handler removes itself when called, so each chest opening adds one subscription and
		// each window close removes it.
		CityHud.Instance.merchantRewardsWindow.OnClose += MerchantRewardsWindowClosed;
	}

	void MerchantRewardsWindowClosed ()
	{
		CityHud.Instance.merchantRewardsWindow.OnClose -= MerchantRewardsWindowClosed;
		// This usually locks the chest again, because GenerateRewardAndCollectChest has just
		// pushed the unlock time forward.
		ChoosePropperState();
	}
}
