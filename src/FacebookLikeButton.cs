/*
 * Lets a player tap a like button while online to earn a hard-coin gift and then opens the game's
 * social page. The click handler marks the like in the user save and builds a shop offer whose
 * chest reward holds the coin amount. SaveFacebookgift and CreateReward turn that reward into a
 * pending gift registry and show the pending gifts window, then the game is saved and the page
 * opened. Offline, the handler only shows a localized connection error.
 */
using UnityEngine;

public partial class FacebookLikeButton : MonoBehaviour 
{
	#region Constants
	private static readonly string GLADIATOR_HEROES_FACEBOOK_URL = "https://www.facebook.com/examplegamepage/";
	private static readonly string INTERNET_CONNECTION_ERROR_KEY = "INTERNET_CONNECTION_ERROR";
	private static readonly int DEFAULT_REWARD_IF_NOT_CONFIGURED = 50;
	#endregion

	#region Serialized Members
	public RebornButton facebookLikeRebornButton;
	public ChestRewardGenerator rewardGenerator;
	#endregion

	#region Private Members
	/// <summary>
	/// -1 means "not set", so GetHardcoinsReward returns 50; any other value set through
	/// SetHardcoinsReward, including 0, is used as is.
	/// </summary>
	private int hardCoinsReward = -1;
	#endregion

	#region Events Management
	private void OnEnable()
	{
		// Pairs with the unsubscribe in OnDisable so the handler stays attached only while the
		// component is enabled.
		facebookLikeRebornButton.OnClickEvent += this.HandleOnFacebookLike;
	}
	private void OnDisable()
	{
		facebookLikeRebornButton.OnClickEvent -= this.HandleOnFacebookLike;
	}
	private void HandleOnFacebookLike(GameObject _source)
	{
		if (GFFOnlineManager.Instance.InternetAvailable)
		{
			GameFSM.userSaveGame.facebookLike = true;
			ShopOffer l_offer = new ShopOffer();
			l_offer.m_chestReward.hardCoinsContent = GetHardcoinsReward();

			// The gift is registered before SaveGame, so the like flag and the gift are handled in
			// the same click before the page opens.
			SaveFacebookgift(l_offer);

			SaveGameManager.Instance.SaveGame();
			Application.OpenURL(GLADIATOR_HEROES_FACEBOOK_URL);
		}
		else
		{
			string l_errorInternet = RebornLocalization.Get(INTERNET_CONNECTION_ERROR_KEY);
			ErrorMessageManager.Instance.ShowError(l_errorInternet, true);
		}
	}
	public void SetHardcoinsReward(int _hardCoins)
	{
		hardCoinsReward = _hardCoins;
	}
	public int GetHardcoinsReward()
	{
		int l_hardcoinsReward;
		// If its not configured in the compendium, default value
		if (hardCoinsReward == -1)
		{
			l_hardcoinsReward = DEFAULT_REWARD_IF_NOT_CONFIGURED;
		}
		else
		{
			l_hardcoinsReward = hardCoinsReward;
		}
		return l_hardcoinsReward;
	}
	#endregion

	#region Gift Management
	public void SaveFacebookgift(ShopOffer _offer)
	{
		if (_offer != null)
		{
			RewardsRegistry l_rewardsRegistry = CreateReward(_offer.m_chestReward, "Gift_Chest");
			l_rewardsRegistry.isAGift = true;
			l_rewardsRegistry.msg = RebornLocalization.Get("GIFT_RECEIVED_FROM");
			CityHud.Instance.OpenPendingGiftsRewardsWindow(l_rewardsRegistry);
		}
	}
	public RewardsRegistry CreateReward(ChestReward.ChestRewardInfo _chestReward, string _chestModelPath)
	{
		RewardsRegistry l_chestRewardsRegistry;
		int l_fightersTweakedMetalevel = GameFSM.gameData.GetFightersTweakedMetalevel();

		l_chestRewardsRegistry = rewardGenerator.GenerateReward(_chestReward, l_fightersTweakedMetalevel, _chestModelPath, false, true);
		l_chestRewardsRegistry.StoreInPendingRewards();
		return l_chestRewardsRegistry;
	}
	#endregion
}
