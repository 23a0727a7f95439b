/*
 * Runs a shop window that shows one content panel at a time, chosen by a WindowStates value, with
 * a row of tabs that mirror the choice. Open first refreshes whether the special offer tab is
 * visible, then turns on the shop camera and background button and passes the requested state to
 * ChangeState. ChangeState closes the current panel, clears every tab highlight, reports the tab
 * view and calls the matching state method, which sets currentState, highlights its tab and opens
 * its panel. Close undoes this and resets currentState to NONE through CloseState. Button and tab
 * events are hooked in OnEnable and removed in OnDisable, so they only fire while the window
 * object is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GladiatorOffersShopWindows : MonoBehaviour
{
    #region Inspector
    [SerializeField] CameraBehaviour m_shopCamera;
    [SerializeField] RebornButton m_backgroundButton;
    [SerializeField] RebornButton m_closeButton;
    [SerializeField] GladiatorOffersWindowGetGladiator m_getNewFighterContent;
    [SerializeField] GladiatorOffersWindowBoost m_boostFighterContent;
    [SerializeField] GladiatorOffersWindowHardCoins m_hardCoinsContent;
    [SerializeField] GladiatorOffersWindowVip m_vipContent;
    [SerializeField] GladiatorOffersWindowCustomize m_customizeContent;
    [SerializeField] GladiatorOffersWindowConsumables m_consumablesContent;
    [SerializeField] GladiatorOffersWindowForge m_forgeContent;
    [SerializeField] NewOffersScriptableObject m_offersSo;
    [SerializeField] GameOfferWindow m_offersContent;
    [SerializeField] List<GladiatorOffersWindowTap> m_taps;
    /// <summary>
    /// Set by CheckOffersStatus whenever a special offer exists, and handed to the offers panel in
    /// OffersState.
    /// </summary>
    [SerializeField] GameOffer m_currentOffer;
    [SerializeField] YesNoWindow m_subscriptionConfirmationWindow;
    #endregion

    #region Action
    static GladiatorOffersShopWindows instance;

    /// <summary>
    /// Lazy singleton: when nothing is registered, the getter searches the loaded scene, so it can
    /// return null if no such object exists.
    /// </summary>
    public static GladiatorOffersShopWindows Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(GladiatorOffersShopWindows)) as GladiatorOffersShopWindows;
            return instance;
        }
        private set
        {
            instance = value;
        }
    }

    /// <summary>
    /// Registers itself only if no instance is set, keeps the object across scene loads, then hides
    /// the window, every panel and every tab highlight so the first Open starts clean.
    /// </summary>
    public void Init()
    {
        if (instance == null)
            Instance = this;

        DontDestroyOnLoad(this);

        gameObject.SetActive(false);
        m_getNewFighterContent.gameObject.SetActive(false);
        m_boostFighterContent.gameObject.SetActive(false);
        m_hardCoinsContent.gameObject.SetActive(false);
        m_vipContent.gameObject.SetActive(false);
        m_customizeContent.gameObject.SetActive(false);
        m_consumablesContent.gameObject.SetActive(false);
        m_forgeContent.gameObject.SetActive(false);
        m_offersContent.gameObject.SetActive(false);
        AllTapsOff();
    }

    /// <summary>
    /// CheckOffersStatus runs before ChangeState so the offers tab is shown or hidden before any
    /// tab is highlighted.
    /// </summary>
    public void Open(WindowStates state = WindowStates.GETGLADIATOR)
    {
        CheckOffersStatus();
        m_shopCamera.gameObject.SetActive(true);
        m_backgroundButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

        ChangeState(state);
    }

    /// <summary>
    /// Matches RebornButton.SourceDelegate so it can be hooked to the background button; the target
    /// argument is passed on to Close, which does not read it.
    /// </summary>
    public void CloseAll(GameObject _target = null) // Used by the BACKGROUND
    {
        Close(_target);
    }

    // Used mainly by the CLOSE button but also called iternaly by CloseAll()
    public virtual void Close(GameObject _target = null)
    {
        m_shopCamera.gameObject.SetActive(false);
        CloseBlurbakcground();
        m_backgroundButton.gameObject.SetActive(false);
        m_subscriptionConfirmationWindow.Close(false);
        // Closes the visible panel and resets currentState to NONE, so a later Open with the same
        // state is not skipped by the early return in ChangeState.
        CloseState(currentState);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the store product for the current platform, puts its localized price into the body
    /// text, relabels the yes and no buttons, and calls Buy only when the dialog's callback
    /// receives true.
    /// </summary>
    public void OpenSubscriptionConfirmationWindow(BravoShopItem _item)
    {
        string title = "CONFIRM_SUBSCRIPTION_TITLE";

        string productId = _item.GetProductId(ShopManager.Instance.GetStorePlatform());

        UnityEngine.Purchasing.Product prod = ShopManager.Instance.GetShopInfoProductById(productId);
        string body = RebornLocalization.Get("CONFIRM_SUBSCRIPTION_BODY_GOOGLE", new string[] { prod.metadata.localizedPriceString });

        // Passing true lets GetComponentInChildren also find the label while its object is
        // inactive.
        CustomLocalization languageYes = m_subscriptionConfirmationWindow.yesButton.GetComponentInChildren<CustomLocalization>(true);
        languageYes.SetKey("_SUBSCRIBE");
        CustomLocalization languageNo = m_subscriptionConfirmationWindow.noButton.GetComponentInChildren<CustomLocalization>(true);
        languageNo.SetKey("_CANCEL");

        m_subscriptionConfirmationWindow.Open(delegate (bool _subscribe)
        {
            if (_subscribe)
                _item.Buy();
        },
        title, body,
        true);
    }

    public GladiatorOfferStructure GetOfferFromType(NewOffers offer)
    {
        return m_offersSo.GetOffer(offer);
    }
    #endregion

    #region MonoBehaviour
    void OnEnable()
    {
        // Removing a newly created delegate in OnDisable still works because C# delegate equality
        // compares target and method, not the instance.
        m_backgroundButton.OnClickEvent += new RebornButton.SourceDelegate(CloseAll);
        for (int i = 0; i < m_taps.Count; i++)
        {
            m_taps[i].OnTapClicked += new GladiatorOffersWindowTap.TapClicked(OnTapClicked);
        }
        m_closeButton.OnClickEvent += new RebornButton.SourceDelegate(Close);
    }

    void OnDisable()
    {
        m_backgroundButton.OnClickEvent -= new RebornButton.SourceDelegate(CloseAll);
        for (int i = 0; i < m_taps.Count; i++)
        {
            m_taps[i].OnTapClicked -= new GladiatorOffersWindowTap.TapClicked(OnTapClicked);
        }
        m_closeButton.OnClickEvent -= new RebornButton.SourceDelegate(Close);
    }

    void OnDestroy()
    {
        // Clears the static reference so the getter searches the scene again on its next use.
        Instance = null;
    }
    #endregion

    #region Public
    /// <summary>
    /// Returns early when the state is already shown, so clicking the active tab does nothing. VIP
    /// skips ChangeTab, so no tab view is reported for it. A state with no case, such as NONE,
    /// leaves every panel closed and currentState at NONE.
    /// </summary>
    public void ChangeState(WindowStates state)
    {
        if (currentState == state)
            return;

        CloseState(currentState);
        AllTapsOff();

        switch (state)
        {
            case WindowStates.GETGLADIATOR:
                ChangeTab("GetGlads");
                GetGladiatorState();
                break;
            case WindowStates.BOOSTGLADIATOR:
                ChangeTab("Boost");
                BoostGladiatorState();
                break;
            case WindowStates.HARDCOINS:
                ChangeTab("Hardcoin");
                HardCoinsState();
                break;
            case WindowStates.VIP:
                VipState();
                break;
            case WindowStates.CUSTOMIZATION:
                ChangeTab("Customization");
                CustomizationState();
                break;
            case WindowStates.CONSUMABLES:
                ChangeTab("Consumable");
                ConsumablesState();
                break;
            case WindowStates.FORGE:
                ChangeTab("Forge");
                ForgeState();
                break;
            case WindowStates.OFFERS:
                ChangeTab("Offers");
                OffersState();
                break;
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// Switches off the background render texture and turns the shared CameraBehaviour camera back
    /// on when one exists.
    /// </summary>
    void CloseBlurbakcground()
    {
        //Enable GUI camera
        m_background.DisableRenderTexture();
        CameraBehaviour blurCamera = CameraBehaviour.Instance;
        if (blurCamera != null)
        {
            blurCamera.ToggleCamera(true);
        }
    }

    /// <summary>
    /// ToggleTap only changes a tab's highlight, while the offer tab methods below switch the tab
    /// object itself on or off.
    /// </summary>
    void AllTapsOff()
    {
        for (int i = 0; i < m_taps.Count; i++)
        {
            m_taps[i].ToggleTap(false);
        }
    }

    void EnableOfferTap()
    {
        for (int i = 0; i < m_taps.Count; i++)
        {
            if (m_taps[i].GetStateToInvoke() == WindowStates.OFFERS)
                m_taps[i].gameObject.SetActive(true);
        }
    }

    void DisableOfferTap()
    {
        for (int i = 0; i < m_taps.Count; i++)
        {
            if (m_taps[i].GetStateToInvoke() == WindowStates.OFFERS)
                m_taps[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Highlights only the first tab bound to the state; if no tab matches, none is highlighted.
    /// </summary>
    void ToggleSelectedTap(WindowStates state)
    {
        for (int i = 0; i < m_taps.Count; i++)
        {
            if (m_taps[i].GetStateToInvoke() == state)
            {
                m_taps[i].ToggleTap(true);
                return;
            }
        }
    }

    /// <summary>
    /// Decides whether the offers tab is visible. It is hidden when no special offer exists, when
    /// the offer allows only one purchase and its consumeId is already in the consumed list, or
    /// when it has expired. For example, an offer that expired ten seconds ago gives a TotalSeconds
    /// of -10 and is hidden even after the purchase check showed it. At exactly zero seconds it
    /// stays visible.
    /// </summary>
    void CheckOffersStatus()
    {
        if (ShopOffersManager.ThereIsASpecialOffer())
        {
            m_currentOffer = ShopOffersManager.Instance.GetSpecialOffer();

            bool isConsumed = GameFSM.gameData.specialOffersCampaingsIdConsumed.Contains(m_currentOffer.properties.consumeId);
            if (!m_currentOffer.properties.allowMultiplePurchases && isConsumed)
            {
                DisableOfferTap();
            }
            // SHOW IN THE SHOP
            else
            {
                EnableOfferTap();
            }

            // Expiry is measured against server time from TimeManager, not the device clock.
            TimeSpan _time = m_currentOffer.properties.expireDate - TimeManager.Instance.GetServerTime();
            // CHECK IF THE OFFER EXPIRES
            if (_time.TotalSeconds < 0)
            {
                DisableOfferTap();
            }
        }
        else
        {
            DisableOfferTap();
        }
    }
    #endregion

    #region States
    void GetGladiatorState()
    {
        currentState = WindowStates.GETGLADIATOR;

        ToggleSelectedTap(WindowStates.GETGLADIATOR);

        m_getNewFighterContent.Open();
    }

    void BoostGladiatorState()
    {
        currentState = WindowStates.BOOSTGLADIATOR;

        ToggleSelectedTap(WindowStates.BOOSTGLADIATOR);

        m_boostFighterContent.Open();
    }

    void HardCoinsState()
    {
        currentState = WindowStates.HARDCOINS;

        ToggleSelectedTap(WindowStates.HARDCOINS);

        m_hardCoinsContent.Open();
    }

    void VipState()
    {
        currentState = WindowStates.VIP;

        m_vipContent.Open();

        ToggleSelectedTap(WindowStates.VIP);
    }

    void CustomizationState()
    {
        currentState = WindowStates.CUSTOMIZATION;

        ToggleSelectedTap(WindowStates.CUSTOMIZATION);

        m_customizeContent.Open();
    }

    void ConsumablesState()
    {
        currentState = WindowStates.CONSUMABLES;

        ToggleSelectedTap(WindowStates.CONSUMABLES);

        m_consumablesContent.Open();
    }

    void ForgeState()
    {
        currentState = WindowStates.FORGE;

        ToggleSelectedTap(WindowStates.FORGE);

        m_forgeContent.Open();
    }

    /// <summary>
    /// The panel's object must be switched on before Open, because CloseState switches it off when
    /// leaving this state.
    /// </summary>
    void OffersState()
    {
        currentState = WindowStates.OFFERS;

        ToggleSelectedTap(WindowStates.OFFERS);

        m_offersContent.gameObject.SetActive(true);

        // Passes the offer stored by the most recent CheckOffersStatus call, along with a literal
        // title.
        m_offersContent.Open(m_currentOffer, "Special Offer");
    }

    /// <summary>
    /// Closes the panel for the given state and always resets currentState to NONE, including for
    /// NONE or any state without a case.
    /// </summary>
    void CloseState(WindowStates state)
    {
        switch (state)
        {
            case WindowStates.GETGLADIATOR:
                m_getNewFighterContent.Close();
                break;
            case WindowStates.BOOSTGLADIATOR:
                m_boostFighterContent.Close();
                break;
            case WindowStates.HARDCOINS:
                m_hardCoinsContent.Close();
                break;
            case WindowStates.VIP:
                m_vipContent.Close();
                break;
            case WindowStates.CUSTOMIZATION:
                m_customizeContent.Close();
                break;
            case WindowStates.CONSUMABLES:
                m_consumablesContent.Close();
                break;
            case WindowStates.FORGE:
                m_forgeContent.Close();
                break;
            case WindowStates.OFFERS:
                m_offersContent.gameObject.SetActive(false);
                m_offersContent.Close();
                break;
        }
        currentState = WindowStates.NONE;
    }
    #endregion

    #region Events
    /// <summary>
    /// Only reports the tab name to EventTracker; it does not change which panel is shown.
    /// </summary>
    void ChangeTab(string name)
    {
        EventTracker.Instance.TabViewed(name);
    }

    /// <summary>
    /// A tab click passes on that tab's state, so clicks follow the same early return and closing
    /// path as ChangeState.
    /// </summary>
    void OnTapClicked(WindowStates state)
    {
        ChangeState(state);
    }
    #endregion
}
