/*
 * Shows a merchant chest before purchase and handles buying it. Open stores the reward generator
 * and purchase callback, fills the labels and guarantee rows from the generator, loads the chest
 * model and renders it to a texture, then sets the buy button as paid or free. Button results go
 * to OnHandledClickButton, which either takes payment and calls ShowRewards, or sends the player
 * to the gem shop or to a buy-with-hard-coins window. ShowRewards fires the callback, records the
 * purchase, closes every window and opens the rewards window. Close destroys the loaded chest and
 * the cloned guarantee rows.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantRewardPreviewWindow : GFFWindow
{
	[System.Serializable]
	public class ChestRarityInfo
	{
		public Sprite icon;

		public string infoKey;
	}

	public void Open(MerchantRewardGenerator _chestRewardGenerator, bool _isInOffer, System.Action _chestBoughtCallback)
	{
		base.Open();
		// Both fields are set before SetChestInfo and ShowChest because both of those read
		// chestRewardGenerator.
		onChestBoughtCallback = _chestBoughtCallback;
		chestRewardGenerator = _chestRewardGenerator;
		SetChestInfo();
		ShowChest();
		GFFResourcesCollection[] chestCost = chestRewardGenerator.GetChestCost();
		// Only the first cost entry is tracked, and chests shown as an offer are tracked at a cost
		// of 0.
		int trackedCost = chestCost[0].quantity;
		if (_isInOffer)
		{
			trackedCost = 0;
		}
		EventTracker.Instance.OpenMerchantPreviewWindow(chestCost[0].type.ToString(), trackedCost, chestRewardGenerator.GetChestNameKey());
		if (!_isInOffer)
		{
			// Both button setups send their result to OnHandledClickButton, so a free click
			// arrives there like any other result.
			buyButton.Initialize(chestCost, 0f, OnHandledClickButton, "BUY", null);
		}
		else
		{
			buyButton.InitializeAsFree(OnHandledClickButton, "BUY");
		}
		buyButton.gameObject.SetActive(value: true);
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// Clearing the callback keeps it from firing for a later chest opened in this window.
		onChestBoughtCallback = null;
		if (chestInstance != null)
		{
			Object.Destroy(chestInstance.gameObject);
		}
		// These are the rows cloned in SetGuaranteeItems. Clearing the list stops the next Close
		// from destroying them again.
		for (int i = 0; i < garbage.Count; i++)
		{
			Object.Destroy(garbage[i]);
		}
		garbage.Clear();
		ObjectRenderer.Instance.Close();
	}

	public void OnHandledClickButton(bool _payed)
	{
		GFFResourcesCollection[] chestCost = chestRewardGenerator.GetChestCost();
		// A false result for a HARDCOINS chest opens the gem shop, except during the tutorial. For
		// any other kind, it opens the hard-coin window with the missing resource amounts.
		if (_payed)
		{
			GFFResourcesManager.Instance.TrySubstract(chestCost);
			ShowRewards();
		}
		else if (chestRewardGenerator.kindOfChest == MerchantRewardGenerator.KindOfChest.HARDCOINS)
		{
			if (!GameFSM.Instance.IsTutorialActive())
			{
				ShopManager.Instance.OpenShopWindows(ShopOpenModes.GEMS, "Merchant_Preview_Window");
			}
		}
		else
		{
			ResourcesCollection<ResourceTypes>[] resourcesDiff = GFFResourcesManager.Instance.GetResourcesDiff(chestCost);
			GFFBuyHardWindow.Instance.Open(BUY_WITH_HARD_COINS_MESSAGE, OnClickBuyHardWindow, null, resourcesDiff);
		}
	}

	public void OnClickBuyHardWindow(bool _payed)
	{
		if (_payed)
		{
			GFFResourcesCollection[] chestCost = chestRewardGenerator.GetChestCost();
			GFFResourcesManager.Instance.TrySubstract(chestCost);
			// The tracking tag is built from the lowercased kind and quality, as
			// "Merchant_Chest_<kind>_<quality>".
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, GFFBuyHardWindow.Instance.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.Merchant, $"Merchant_Chest_{chestRewardGenerator.kindOfChest.ToString().ToLower()}_{chestRewardGenerator.chestQuality.ToString().ToLower()}");
			ShowRewards();
		}
	}

	public void SetChestInfo()
	{
		ChestReward.ChestRewardInfo chestRewardInfo = chestRewardGenerator.GetChestRewardInfo();
		chestNameKey.SetKey(chestRewardGenerator.GetChestNameKey());
		// The level is shown one-based, so level 0 displays "1".
		chestLevelValue.text = (chestRewardGenerator.GetChestLevel() + 1).ToString();
		chestItemsValue.text = $"x{chestRewardGenerator.GetNumberOfItemsInRewardChest(chestRewardInfo)}";
		// rarityChancesInfo is indexed by the chest rarity, so it needs an entry for each rarity
		// the generator can return.
		rarityChancesImage.sprite = rarityChancesInfo[chestRewardGenerator.GetChestRarity()].icon;
		rarityChancesText.SetKey(rarityChancesInfo[chestRewardGenerator.GetChestRarity()].infoKey);
		SetGuaranteeItems(chestRewardInfo);
	}

	private void SetGuaranteeItems(ChestReward.ChestRewardInfo _chestRewardInfo)
	{
		for (int i = 0; i < _chestRewardInfo.guaranteeEquipable.Count; i++)
		{
			// The template is enabled so each clone starts active, then disabled again after the
			// clone is made, which keeps the template itself hidden.
			guaranteeItemsTemplate.gameObject.SetActive(value: true);
			GuaranteeItemsInModule guaranteeItemsInModule = Object.Instantiate(guaranteeItemsTemplate);
			guaranteeItemsInModule.transform.SetParent(guaranteeItemsTemplate.transform.parent, worldPositionStays: false);
			guaranteeItemsInModule.icon.sprite = TESTSPRITE;
			guaranteeItemsInModule.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(_chestRewardInfo.guaranteeEquipable[i].rarity);
			guaranteeItemsInModule.value.text = $"x{_chestRewardInfo.guaranteeEquipable[i].quantityOrRolls}";
			garbage.Add(guaranteeItemsInModule.gameObject);
			guaranteeItemsTemplate.gameObject.SetActive(value: false);
		}
	}

	public void ShowRewards()
	{
		onChestBoughtCallback?.Invoke();
		EventTracker.Instance.RemoveResources(chestRewardGenerator.GetChestCost(), EventTracker.ResourcesEventsTypes.Merchant, $"Merchant_Chest_{chestRewardGenerator.kindOfChest.ToString().ToLower()}_{chestRewardGenerator.chestQuality.ToString().ToLower()}");
		if (chestRewardGenerator.kindOfChest != MerchantRewardGenerator.KindOfChest.HARDCOINS)
		{
			// Opened chests are recorded with server time, except for chests of the HARDCOINS
			// kind.
			GameFSM.gameData.AddOpenChest(chestRewardGenerator.GetChestNameKey(), TimeManager.Instance.GetServerTime());
		}
		// Every window is closed before the rewards window opens.
		Close();
		GFFWindow.CloseAll();
		CityHud cityHud = CityHud.Instance;
		string chestModelPath = chestRewardGenerator.GetChestModelPath();
		cityHud.OpenMerchantsRewardsWindow(chestRewardGenerator.GenerateMerchantReward(), chestModelPath);
	}

	public void ShowChest()
	{
		StartCoroutine(CityHud.Instance.merchantWindow.CreateChestAsync(chestRewardGenerator.GetChestModelPath(), delegate(GameObject loadedChest)
		{
			// The chest arrives asynchronously. If the window was destroyed or closed meanwhile,
			// the loaded object is destroyed rather than left in the scene.
			if (this == null || !base.gameObject.activeSelf)
			{
				Object.Destroy(loadedChest);
			}
			else
			{
				chestInstance = loadedChest;
				RectTransform renderRect = chestRenderTexture.GetComponent<RectTransform>();
				// The render texture matches the rect's pixel size as seen by the HUD camera.
				Vector2 pixelSize = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, renderRect);
				Texture texture = ObjectRenderer.Instance.OpenInstantiated(chestInstance.gameObject, RENDER_TO_TEXTURE_CONFIG, (int)pixelSize.x, (int)pixelSize.y);
				chestRenderTexture.SetTexture(texture);
			}
		}));
	}
}
