using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Advertisements;
using System;

public abstract partial class ShopManager : MonoBehaviour, IStoreListener
{
	public event PurchaseCorrect OnGHPurchaseSuccesfull;
	public event System.Action<Product, string> OnGHPurchaseFailed;
	public event System.Action<string, bool> OnShopOpenRequest;

	public bool PendingTransactions { get; private set; }

	public static ShopManager Instance
	{
		get
		{
			if(instance == null)
				instance = FindObjectOfType(typeof(ShopManager)) as ShopManager;

			return instance;
		}

		private set
		{
			instance = value;
		}
	}

	public virtual void Init()
	{
		if(!IsInitialized())
		{
			if(unityStoreController == null)
			{
				InitializePurchasing();
			}
		}

		m_inAppValidator = GetComponent<InAppValidator>();
		DontDestroyOnLoad(this);

		if(purchaseInfoPanel != null)
		{
			purchaseInfoPanel = Instantiate(purchaseInfoPanel);
			purchaseInfoPanel.name = "PurchaseInfoWindow";
		}
	}

	protected void InitializePurchasing()
	{
		if(IsInitialized())
		{
			return;
		}

		builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		InitilizeInAppPurchasables();

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		return unityStoreController != null && unityStoreExtensionProvider != null;
	}

	private void InitilizeInAppPurchasables()
	{
		if(ShopItems != null && ShopItems.Count > 0)
		{
			foreach(var item in ShopItems)
			{
				if(item.consumable)
				{
					if(!string.IsNullOrEmpty(item.GetProductId(BravoShopItem.ShopItemStore.GOOGLE)))
					{
						builder.AddProduct(item.GetProductId(BravoShopItem.ShopItemStore.GOOGLE), ProductType.Consumable);
					}
					if(!string.IsNullOrEmpty(item.GetProductId(BravoShopItem.ShopItemStore.ITUNES)))
					{
						builder.AddProduct(item.GetProductId(BravoShopItem.ShopItemStore.ITUNES), ProductType.Consumable);
					}
				}

				if(item.isSubcription)
				{
					if(!string.IsNullOrEmpty(item.GetProductId(BravoShopItem.ShopItemStore.ITUNES)))
					{
						builder.AddProduct(item.GetProductId(BravoShopItem.ShopItemStore.ITUNES), ProductType.Subscription);
					}
				}
			}
		}
	}

	public void ToggleSkipServerValidation(bool toggle)
	{
		m_skipServerValidation = toggle;
	}

	public BravoShopItem GetItem(string _id)
	{
		foreach(var item in ShopItems)
		{
			var productId = string.Empty;
#if !UNITY_IPHONE
				productId = item.premiumAndroidProductId;
#elif UNITY_IPHONE
			productId = item.iosProductId;
#endif
			productId = productId.ToLower();
			string shopItemId = _id.ToLower();
			if(item.hasUniqueId)
			{
				if(productId == shopItemId)
				{
					return item;
				}
			}
			else
			{
				if(productId == shopItemId && currentProductInGameName == item.inGameItemName)
				{
					return item;
				}
			}
		}
		return null;
	}

	public BravoShopItem GetItemFromId(string _id)
	{
		foreach(var item in ShopItems)
		{
			var productId = string.Empty;
#if !UNITY_IPHONE
			productId = item.premiumAndroidProductId;
#elif UNITY_IPHONE
			productId = item.iosProductId;
#endif
			productId = productId.ToLower();
			string shopItemId = _id.ToLower();

			if(productId == shopItemId)
			{
				return item;
			}
		}
		return null;
	}

	public BravoShopItem GetSubscriptionItem()
	{
		BravoShopItem subsItem = ShopItems.Find(x => x.isSubcription == true);
		return subsItem;
	}

	public BravoShopItem SearchItem(string _id, BravoShopItem.ShopItemStore _storeType)
	{
		foreach(var item in ShopItems)
		{
			if(item.GetProductId(_storeType) == _id)
			{
				return item;
			}
		}
		return null;
	}

	public BravoShopItem.ShopItemStore GetStorePlatform()
	{
		BravoShopItem.ShopItemStore storePlatform = BravoShopItem.ShopItemStore.ITUNES;
		storePlatform = BravoShopItem.ShopItemStore.GOOGLE;
		return storePlatform;
	}

	public Product GetShopInfoProductById(string productId)
	{
		Product shopInfoProduct = null;

		if(string.IsNullOrEmpty(productId) || !IsInitialized())
		{
			return null;
		}

		shopInfoProduct = unityStoreController.products.WithID(productId);
		return shopInfoProduct;
	}

	public void BuyProduct(string productId, string _productInGameName)
	{
		GameFSM.Instance.ToggleSkipInitializationWhenReturningFromBackground(true);

		if(unityStoreController == null || PendingTransactions || PendingRestoration || !IsInitialized())
		{
			return;
		}

		currentProductInGameName = _productInGameName;

		var product = unityStoreController.products.WithID(productId);
		if(product != null && product.availableToPurchase)
		{
			PendingTransactions = true;
			if (purchaseInfoPanel != null)
			{
				purchaseInfoPanel.SendContactingMSG();
			}

			GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60);

			unityStoreController.InitiatePurchase(product);
		}
	}

	public void RestorePurchases()
	{
		if(unityStoreController == null || !IsInitialized())
		{
			return;
		}

		IAppleExtensions appleExtensions;

		GameFSM.Instance.ToggleSkipInitializationWhenReturningFromBackground(true);

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			//iOs Restoration
			appleExtensions = unityStoreExtensionProvider.GetExtension<IAppleExtensions>();
			PendingRestoration = true;
		}
		else
		{
			return;
		}

		if(GladiatorShopWindows.Instance != null)
		{
			GladiatorShopWindows.Instance.restoreButton.gameObject.SetActive(false);
		}

		//Show the purchase info window
		if(purchaseInfoPanel != null)
		{
			purchaseInfoPanel.SendContactingMSG(true);
		}

		GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60);

		appleExtensions.RestoreTransactions((result) => {
			PendingRestoration = false;
			if(purchaseInfoPanel != null)
			{
				purchaseInfoPanel.SendMsgSuccess();
			}
			if(GladiatorShopWindows.Instance != null)
			{
				GladiatorShopWindows.Instance.restoreButton.gameObject.SetActive(true);
			}
		});
	}

	private void ApplyPurchase(PurchaseEventArgs _purchaseEvents, BravoShopItem item, string receipt, string signature, string transactionId, InAppValidator.ValidationResponses validationResponse, DateTime? subscriptionExpirationDate = null)
	{
		PendingTransactions = false;

		if(item.isSubcription)
		{
			if(subscriptionExpirationDate == null)
			{
				DateTime date = TimeManager.Instance.GetServerTime();
				subscriptionExpirationDate = date.AddMonths(1);
			}

			ApplySubscriptionPurchase(_purchaseEvents, receipt, item, signature, subscriptionExpirationDate.Value, transactionId, validationResponse);
			return;
		}

		ApplyRegularPurchase(_purchaseEvents, receipt, item, signature, transactionId, validationResponse);
	}

	protected void ApplyRegularPurchase(PurchaseEventArgs args, string receipt, BravoShopItem item, string signature, string transactionId, InAppValidator.ValidationResponses validationResponse)
	{
		GameFSM.Instance.ToggleSkipInitializationWhenReturningFromBackground(false);

		if(unityStoreController != null)
		{
			unityStoreController.ConfirmPendingPurchase(args.purchasedProduct);
		}

		if(item.isOffer)
		{
			DoSpecialOfferPurchaseActions(item, "Passed");
		}
		else
		{
			if(item.isHardCoinsPayment)
			{
				DoInGamePurchaseActions(item, "Passed");
			}
			else if(item.isNewOffer)
			{
				DoNewOffersPurchaseActions(item, "Passed");
			}
		}

		PendingTransactions = false;

		if(OnGHPurchaseSuccesfull != null)
		{
			OnGHPurchaseSuccesfull(item, true, receipt, signature, transactionId, validationResponse);
		}
	}

	protected void ApplySubscriptionPurchase(PurchaseEventArgs args, string receipt, BravoShopItem item, string signature, DateTime expirationDate, string transactionId, InAppValidator.ValidationResponses validationResponse)
	{
		GameFSM.Instance.ToggleSkipInitializationWhenReturningFromBackground(false);

		if(unityStoreController != null)
		{
			unityStoreController.ConfirmPendingPurchase(args.purchasedProduct);
		}

		if(item.isSubcription)
		{
			DoSuscriptionPurchaseActions(item, "Passed", expirationDate, PendingRestoration);
		}

		if(OnGHPurchaseSuccesfull != null)
		{
			OnGHPurchaseSuccesfull(item, true, receipt, signature, transactionId, validationResponse);
		}
	}

	protected void PurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		GameFSM.Instance.ToggleSkipInitializationWhenReturningFromBackground(false);

		PendingTransactions = false;

		string error = "Purchase Fail";

		switch(failureReason)
		{
			case PurchaseFailureReason.DuplicateTransaction:
				{
					error = "Duplicate Transaction";
					break;
				}
			case PurchaseFailureReason.ExistingPurchasePending:
				{
					error = "Existing Purchase Pending";
					break;
				}
			case PurchaseFailureReason.PaymentDeclined:
				{
					error = "Payment Declined";
					break;
				}
			case PurchaseFailureReason.ProductUnavailable:
				{
					error = "Product Unavailable";
					break;
				}
			case PurchaseFailureReason.PurchasingUnavailable:
				{
					error = "Purchasing Unavailable";
					break;
				}
			case PurchaseFailureReason.SignatureInvalid:
				{
					error = "Signature Invalid";
					break;
				}
			case PurchaseFailureReason.UserCancelled:
				{
					error = "User Cancelled";
					break;
				}
			case PurchaseFailureReason.Unknown:
				{
					error = "Unknown";
					break;
				}
			default:
				{
					break;
				}
		}

		if(unityStoreController != null)
		{
			unityStoreController.ConfirmPendingPurchase(product);
		}

		if(OnGHPurchaseFailed != null)
		{
			OnGHPurchaseFailed(product, error);
		}

		if(purchaseInfoPanel != null && GladiatorShopWindows.Instance != null && GladiatorShopWindows.Instance.isActiveAndEnabled == true)
		{
			purchaseInfoPanel.SendMsgFailed(error);
		}
	}

	public void OpenShopWindows(ShopOpenModes mode, string source, GameOffer offer = null, string titleKey = null)
	{
		bool newStore = RemoteSettingsController.Instance.LiveSettings.NewStore;

		switch(mode)
		{
			case ShopOpenModes.REGULAR:
				{
					if(newStore)
					{
						GladiatorOffersShopWindows.Instance.Open(GladiatorOffersShopWindows.WindowStates.GETGLADIATOR);
					}
					else
					{
						GladiatorShopWindows.Instance.Open(source, true);
					}
					break;
				}
			case ShopOpenModes.VIP:
				{
					if(newStore)
					{
						GladiatorOffersShopWindows.Instance.Open(GladiatorOffersShopWindows.WindowStates.VIP);
					}
					else
					{
						GladiatorShopWindows.Instance.OpenSubscriptionWindowFromOutside(source, true);
					}
					break;
				}
			case ShopOpenModes.OFFER:
				{
					if(newStore)
					{
						GladiatorOffersShopWindows.Instance.Open(GladiatorOffersShopWindows.WindowStates.OFFERS);
					}
					else
					{
						GladiatorShopWindows.Instance.OpenOffersWindowFromOutside(source, offer, titleKey);
					}
					break;
				}
			case ShopOpenModes.GEMS:
				{
					if(newStore)
					{
						GladiatorOffersShopWindows.Instance.Open(GladiatorOffersShopWindows.WindowStates.HARDCOINS);
					}
					else
					{
						GladiatorShopWindows.Instance.Open(source, true);
					}
					break;
				}
			default:
				{
					break;
				}
		}
	}

	public void CloseShopWindows()
	{
		if(RemoteSettingsController.Instance.LiveSettings.NewStore)
		{
			GladiatorOffersShopWindows.Instance.Close();
		}
		else
		{
			GladiatorShopWindows.Instance.Close();
		}
	}

	public bool CheckIfProductIdIsOk(string _productId)
	{
		bool isFound = false;

		BravoShopItem.ShopItemStore storeType = BravoShopItem.ShopItemStore.ITUNES;
		storeType = BravoShopItem.ShopItemStore.GOOGLE;

		foreach(BravoShopItem item in ShopItems)
		{
			string storeId = item.GetProductId(storeType);
			if(storeId == _productId)
			{
				isFound = true;
				break;
			}
		}

		return isFound;
	}

	#region IStoreListener

	/// <summary>
	/// Callback from Unity IAP
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		unityStoreController = controller;
		unityStoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}

	/// <summary>
	/// Callback from Unity IAP
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _purchaseEvents)
	{
		string receiptJson;
		string androidSignature;
		BravoShopItem item;
		string transactionID;

		if(string.IsNullOrEmpty(currentProductInGameName))
		{
			item = GetItemFromId(_purchaseEvents.purchasedProduct.definition.storeSpecificId);
		}
		else
		{
			item = GetItem(_purchaseEvents.purchasedProduct.definition.storeSpecificId);
		}

		receiptJson = string.Empty;
		androidSignature = string.Empty;

		if(!m_inAppValidator.GetReceipt(_purchaseEvents.purchasedProduct, out receiptJson, out androidSignature))
		{
			EventTracker.Instance.purchaseVerification("Error extracting receipt from product", "invalid");
			PurchaseFailed(_purchaseEvents.purchasedProduct, PurchaseFailureReason.Unknown);
			return PurchaseProcessingResult.Complete;
		}

		transactionID = _purchaseEvents.purchasedProduct.transactionID;

		string userID = GameFSM.userSaveGame.GetUserInfo().GetUserId();
		bool isNotPendingOrRestore = PendingTransactions && !PendingRestoration;
		if(isNotPendingOrRestore)
		{
			IPurchaseReceipt r = null;
			//Verify if this is a valid order on device
			if(!m_inAppValidator.LocalValidation(_purchaseEvents.purchasedProduct, item.isSubcription, out r))
			{
				PurchaseFailed(_purchaseEvents.purchasedProduct, PurchaseFailureReason.PaymentDeclined);
				return PurchaseProcessingResult.Complete;
			}

			DateTime subscriptionExpirationDate = default(DateTime);
			if(Application.platform == RuntimePlatform.Android)
			{
				GooglePlayReceipt googlePlayReceipt = r as GooglePlayReceipt;
				if(googlePlayReceipt != null)
				{
					subscriptionExpirationDate = googlePlayReceipt.purchaseDate.AddMonths(1);
				}
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				AppleInAppPurchaseReceipt appleInAppPurchaseReceipt = r as AppleInAppPurchaseReceipt;
				if(appleInAppPurchaseReceipt != null)
				{
					subscriptionExpirationDate = appleInAppPurchaseReceipt.subscriptionExpirationDate;
				}
			}
			else if(Application.isEditor)
			{
				subscriptionExpirationDate = TimeManager.Instance.GetServerTime().AddMonths(1);
			}

			if(item.isSubcription)
			{
				if(subscriptionExpirationDate < TimeManager.Instance.GetServerTime())
				{
					return PurchaseProcessingResult.Complete;
				}
			}

			if(Application.isEditor)
			{
				transactionID = "111";
			}
			else
			{
				transactionID = r.transactionID;
			}

			//Send payment details to server for verification
			m_inAppValidator.ServerValidationAndroid(
			receiptJson,//Receipt from client
			transactionID,//transactionID from client
			userID,//UserID
			androidSignature,//Signature from client
			Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled,
			(validationResponse, error) =>
			{
				//This is for logging purposes
				string verificationResult = string.Format("[{0}] - {1}", validationResponse, error);

				if(validationResponse == InAppValidator.ValidationResponses.Success ||
				(validationResponse == InAppValidator.ValidationResponses.DuplicatedValidPurchase && _purchaseEvents.purchasedProduct.definition.type == ProductType.NonConsumable) ||
				m_skipServerValidation ||
				validationResponse == InAppValidator.ValidationResponses.NetworkError ||
				validationResponse == InAppValidator.ValidationResponses.Timeout ||
				validationResponse == default(InAppValidator.ValidationResponses) ||
				validationResponse == InAppValidator.ValidationResponses.HttpError ||
				validationResponse == InAppValidator.ValidationResponses.SerializationError ||
				validationResponse == InAppValidator.ValidationResponses.UnknownValidationError)
				{
					//Positive Response from serverValidation
					if(purchaseInfoPanel != null)
					{
						purchaseInfoPanel.SendMsgSuccess();
					}
					ApplyPurchase(_purchaseEvents, item, receiptJson, androidSignature, transactionID, validationResponse, subscriptionExpirationDate);
				}
				else
				{
					//Negative Response from serverValidation
					PurchaseFailed(_purchaseEvents.purchasedProduct, PurchaseFailureReason.PaymentDeclined);
				}

				EventTracker.Instance.purchaseVerification(verificationResult, transactionID);
				ShopManager.unityStoreController.ConfirmPendingPurchase(_purchaseEvents.purchasedProduct);
			});

			return PurchaseProcessingResult.Pending;
		}

		EventTracker.Instance.purchaseVerification("[Pending transaction or restore]", transactionID);

		ApplyPurchase(_purchaseEvents, item, receiptJson, androidSignature, transactionID, InAppValidator.ValidationResponses.Success);

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Callback from Unity IAP
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		//Async Purchase Failed.
		if(purchaseInfoPanel != null)
		{
			purchaseInfoPanel.SendMsgSuccess();
		}

		PurchaseFailed(product, failureReason);
	} 
	#endregion
}
