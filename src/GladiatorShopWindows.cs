/*
 * Runs a single shop window that persists across scenes. Open picks a backdrop: a blur if no
 * GFFWindow is open, else a plain black one. It then logs where the shop was entered, refreshes
 * the starter-pack and special-offer columns and the item buttons, and raises OnShopOpen. The
 * subscription and offer sub-windows hide the item group while they are up, then call back to
 * rebuild the columns and show it again. Close reverses Open: it raises OnShopCloseEvent, shuts
 * the sub-windows, restores the scene camera, resets the offer layouts and deactivates the object.
 * Init must run first so the window survives scene loads and starts hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using System.Linq;

public partial class GladiatorShopWindows : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Cleared in OnDestroy so that the getter searches the scene again rather than returning a
    /// destroyed object.
    /// </summary>
    private static GladiatorShopWindows instance;

    #region PROPERTIES

    public static GladiatorShopWindows Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(GladiatorShopWindows)) as GladiatorShopWindows;
            return instance;
        }
        private set { instance = value; }
    }

    /// <summary>
    /// Holds the raw argument, which may be null or empty, unlike the tracker value, which gets
    /// "UNKNOWN" in that case.
    /// </summary>
    public string ContextWhereOpened { get; private set; }

    #endregion

    #region EVENTS

    public delegate void ShopClosedHandler();

    /// <summary>
    /// Open always passes true as the flag.
    /// </summary>
    public delegate void ShopOpenHandler(string _whereOrigin, bool _bool);

    public event ShopClosedHandler OnShopCloseEvent;
    public event ShopOpenHandler OnShopOpen;

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Keeps an existing instance, so a second Init does not take over the static reference, yet it
    /// still marks itself persistent and hidden.
    /// </summary>
    public void Init()
    {
        if (instance == null)
            Instance = this;

        DontDestroyOnLoad(this);

        gameObject.SetActive(false);
        if (shopGrp != null)
            shopGrp.gameObject.SetActive(false);

        subscriptionInfoWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscriptions here are paired with OnDisable, so handlers are not attached twice over
    /// repeated open and close cycles.
    /// </summary>
    void OnEnable()
    {
        backgroundButton.OnClickEvent += CloseAll;
        closeBtn.OnClickEvent += Close;
        background.GetComponent<RebornButton>().OnClickEvent += CloseAll;
    }

    void OnDisable()
    {
        background.GetComponent<RebornButton>().OnClickEvent -= CloseAll;
        closeBtn.OnClickEvent -= Close;
        backgroundButton.OnClickEvent -= CloseAll;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public virtual void Open(string _menuWhereOpened, bool _showItems = true)
    {
        gameObject.SetActive(true);

        // With no other window open, the blur background is used and the scene camera is turned
        // off. Otherwise only the black backdrop is shown.
        if (GFFWindow.GetOpenedWindows() == 0)
        {
            OpenWithBlurBackground();
        }
        else
        {
            background.gameObject.SetActive(false);
            backgroundBlack.gameObject.SetActive(true);
        }

        shopCamera.gameObject.SetActive(true);

        // This is set before the empty check, so the property keeps a null or empty context as
        // given.
        ContextWhereOpened = _menuWhereOpened;

        if (string.IsNullOrEmpty(_menuWhereOpened))
            _menuWhereOpened = "UNKNOWN";

        EventTracker.Instance.ShopEntered(_menuWhereOpened);

        InitializeSpecialsColumns();
        // When _showItems is false, the item group stays hidden while the rest of the shop opens.
        if (shopGrp != null && _showItems)
        {
            shopGrp.gameObject.SetActive(true);
        }

        foreach (BravoShopItemButton _itemBtn in shopItemsBtn)
        {
            _itemBtn.Init();
        }

        backgroundButton.gameObject.SetActive(true);

        if(OnShopOpen != null)
        {
            OnShopOpen(_menuWhereOpened, true);
        }
    }

    /// <summary>
    /// Both backgrounds route here, so clicking them closes the shop only when canCloseWithBg is
    /// set. The close button calls Close directly.
    /// </summary>
    public void CloseAll(GameObject _target = null)
    {
        if (!canCloseWithBg)
            return;

        Close(_target);
    }

	public virtual void Close(GameObject _target = null)
    {
        shopCamera.gameObject.SetActive(false);
        shopGrp.gameObject.SetActive(false);

        // Listeners run after the shop camera and item group are hidden, but before the
        // sub-windows and blur are torn down.
        if(OnShopCloseEvent != null)
        {
            OnShopCloseEvent();
        }


        subscriptionConfirmationWindow.Close(false);
        subscriptionInfoWindow.Close();
        CloseBlurbakcground();
        offerWindow.statueLayout.RestartContent();
        offerWindow.threeOffersLayout.RestartContent();
        offerWindow.specialOffer.RestartContent();
        offerWindow.threeOffersScrollLayout.RestartContent();
        offerWindow.gameObject.SetActive(false);
        backgroundButton.gameObject.SetActive(false);
        // Deactivating the object last also triggers OnDisable, which removes the click handlers.
        gameObject.SetActive(false);
    }

    #region Subscription

    public void OpenSubscriptionConfirmationWindow(BravoShopItem _item)
	{
        string _popupTitle = "CONFIRM_SUBSCRIPTION_TITLE";
        string _popupText;
        string _productId = _item.GetProductId(ShopManager.Instance.GetStorePlatform());
        Product _product = ShopManager.Instance.GetShopInfoProductById(_productId);

        // If the store has no product for this platform's id, no popup appears and nothing is
        // bought.
        if (_product == null) return;

        _popupText = RebornLocalization.Get("CONFIRM_SUBSCRIPTION_BODY_GOOGLE", _product.metadata.localizedPriceString);

        CustomLocalization _yesLanguageItem = subscriptionConfirmationWindow.yesButton.GetComponentInChildren<CustomLocalization>(true);
        _yesLanguageItem.SetKey("_SUBSCRIBE");

        CustomLocalization _noLanguageItem = subscriptionConfirmationWindow.noButton.GetComponentInChildren<CustomLocalization>(true);
        _noLanguageItem.SetKey("_CANCEL");

        // Subscription confirmation
        subscriptionConfirmationWindow.Open(delegate(bool _subscribe)
        {
            // The item is bought only on the yes answer; cancelling does nothing.
            if(_subscribe)
            {
                // Action Subscription confirmed
                _item.Buy();
            }
        }, _popupTitle, _popupText, true);
	}

	public void OpenSubscriptionWindow(string _context, bool _openShopToo)
	{
		if (_openShopToo)
			Open (_context);

		shopGrp.gameObject.SetActive (false);
		subscriptionInfoWindow.Open (this, true);
	}

	/// <summary>
	/// Identical to OpenSubscriptionWindow except for the false flag passed to the info window.
	/// </summary>
	public void OpenSubscriptionWindowFromOutside(string _context, bool _openShopToo)
	{
		if (_openShopToo)
			Open (_context);

		shopGrp.gameObject.SetActive (false);
		subscriptionInfoWindow.Open (this, false);
	}

	/// <summary>
	/// Called back when the subscription info window closes, so the columns are rebuilt before the
	/// items reappear.
	/// </summary>
	public void SubscriptionWindowClosed()
	{
		InitializeSpecialsColumns ();
		shopGrp.gameObject.SetActive (true);
	}

		#endregion
		#region OfferWindow

	public void OpenOffersWindow(string _menuWhereOpened, GameOffer _offer, string _titleKey)
	{
		shopGrp.gameObject.SetActive(false);
		offerWindow.gameObject.SetActive(true);
		offerWindow.Open (_offer, _titleKey, true, this);
	}

	/// <summary>
	/// Unlike OpenOffersWindow, this opens the whole shop first and passes false to the offer
	/// window.
	/// </summary>
	public void OpenOffersWindowFromOutside(string _menuWhereOpened, GameOffer _offer, string _titleKey)
	{
		Open(_menuWhereOpened, true);
		shopGrp.gameObject.SetActive(false);
		offerWindow.gameObject.SetActive(true);
		offerWindow.Open(_offer, _titleKey, false, this);
	}

	public void CloseOfferWindow ()
	{
		InitializeSpecialsColumns ();
		shopGrp.gameObject.SetActive (true);
	}

		#endregion

		#region POPUP WINDOWS

	/// <summary>
	/// Closes the shop whatever the popup result was.
	/// </summary>
	void OnWarningWindowClose(bool _bool)
	{
		Instance.Close();
	}

		#endregion

		#region Utils


	private void OpenWithBlurBackground()
	{
		backgroundBlack.gameObject.SetActive(false);
		background.gameObject.SetActive(true);
		var cameraBehaviour = CameraBehaviour.Instance;
		if (cameraBehaviour != null)
			cameraBehaviour.ToggleCamera(false);

		reclycling  = background.imageRT.texture;
		background.WindowOpened(null);
	}

	private void CloseBlurbakcground()
	{
        // Undoes OpenWithBlurBackground by releasing the render texture and turning the scene
        // camera back on.
        background.DisableRenderTexture();
        
        var cameraBehaviour = CameraBehaviour.Instance;
		if (cameraBehaviour != null)
			cameraBehaviour.ToggleCamera(true);
	}
	
	private void InitializeSpecialsColumns()
	{
		// This method is called every time the shop is opened either from the Menus or Option Menu

		if(ShopOffersManager.ThereIsAStarterPack())
		{
			GameOffer offer = ShopOffersManager.Instance.GetStarterPack();
			// The starter pack is shown if it allows repeat purchases or has not been consumed
			// yet.
			if(offer.properties.allowMultiplePurchases || !GameFSM.gameData.isStarterPackConsumed)
			{
				starterPackColumn.gameObject.SetActive(true);
				starterPackColumn.Initialize(ShopOffersManager.Instance.GetStarterPack());
			} else
			{
				starterPackColumn.gameObject.SetActive(false);
			}
		} else 
		{
			starterPackColumn.gameObject.SetActive(false);
		}

		if(!ShopOffersManager.ThereIsASpecialOffer())
		{
			specialOfferColumn.gameObject.SetActive(false);
			return;
		}
		GameOffer gameOffer = ShopOffersManager.Instance.GetSpecialOffer();
		// The flag is true when this campaign's consumeId is already in the consumed list.
		bool valid = GameFSM.gameData.specialOffersCampaingsIdConsumed.Contains(gameOffer.properties.consumeId);

		// The offer is hidden only when it was consumed and disallows repeats. For example, an
		// offer that was consumed but allows multiple purchases is still shown.
		if((valid) && !gameOffer.properties.allowMultiplePurchases)
		{
			specialOfferColumn.gameObject.SetActive(false);
			return;
		}
        
		specialOfferColumn.gameObject.SetActive(true);
		specialOfferColumn.Initialize(gameOffer);
	}

		#endregion

	#endregion

}
