/*
 * Runs a tabbed clan window whose content area holds one content prefab at a time. Each state
 * method records a WindowState, sets which tabs are visible and which is highlighted, clears the
 * content area, and then builds the prefab that InstantiateContent picks for that state. Open
 * decides the first state from Clan.Current and shows an error panel instead when the online
 * manager is not ready. Tab clicks, which are wired only while the window is enabled, and async
 * clan refreshes move between states. The nextClanCheck timestamp limits how often opening the
 * window triggers a refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindow : GFFWindow {
    /// <summary>
    /// Raised only after a successful leave and the follow-up clan fetch that succeeds, once the
    /// window has been reopened on the cached clan building.
    /// </summary>
    public static event Action OnClanLeaved;

    /// <summary>
    /// Raised at the start of every Close, before the content is destroyed.
    /// </summary>
    public static event Action OnClanWindowsClosed;

    [SerializeField] private bool debugMode;

    #region Buttons

    [Space(10.0f)]
    [SerializeField] private RebornButton joinButton;
    [SerializeField] private Image      joinButtonTab;
    [SerializeField] private Text       joinButtonTabTex;
    [Space(10.0f)]
    [SerializeField] private RebornButton myClanButton;
    [SerializeField] private Image        myClanTab;
    [Space(10.0f)]
    [SerializeField] private RebornButton orbsButton;
    [SerializeField] private Image        orbsTab;
    [Space(10.0f)]
    [SerializeField] private RebornButton perksButton;
    [SerializeField] private Image        perksTab;
    [Space(10.0f)]
    [SerializeField] private RebornButton createButton;
    [SerializeField] private Image        createButtonTab;

    [Space(20.0f)]
    [SerializeField] private Sprite cleanButtonBg;
    [SerializeField] private Sprite hideButtonBg;
    #endregion

    [Space(20.0f)]
    [SerializeField] private ClanWindowBaseContent joinContentPrefab;
    [SerializeField] private ClanWindowBaseContent createContentPrefab;
    [SerializeField] private ClanWindowBaseContent myClanPrefab;
    [SerializeField] private ClanWindowBaseContent orbsContentPrefab;
    [SerializeField] private ClanWindowBaseContent perksContentPrefab;
    [Space(20.0f)]
    [SerializeField] private GameObject mainContent;
    [Space(20.0f)]
    [SerializeField] private GameObject error;

    public ClanWindow() {
        
    }

    void Start () {
        // Delays the first refresh from Open by 30 seconds. For example, Start at t=10 gives 40;
        // an Open at t=50 refreshes and moves the next check to t=110.
        nextClanCheck = Time.unscaledTime + 30f;
	}
	
	/// <summary>
	/// The window reopens on the clan tab only when a building was cached by an earlier
	/// Open(Building); otherwise it only runs the base open and builds no content.
	/// </summary>
	public void Open(bool _openWithMyClan) {
        base.Open();
        if (_openWithMyClan) {
            if (clanBuilding != null) {
                Open(clanBuilding);
            }
        }
    }
    public void Open(Building _clanBuilding) {
        base.Open();
        // A building that is not a ClanBuilding leaves clanBuilding null, so a later Open(true)
        // would do nothing beyond the base open.
        clanBuilding = _clanBuilding as ClanBuilding;

        if (!GFFOnlineManager.Instance.IsReady()) {
            error.SetActive(true);
            // While offline, the error panel replaces content and no state is entered, so
            // windowState keeps its previous value.
            return;
        }

        error.SetActive(false);

        if (Time.unscaledTime > nextClanCheck) {
            // The refresh is async; its callback may switch state again after the cached
            // Clan.Current below has already chosen one.
            CheckAndRefreshClan();
        }
        Clan clan = Clan.Current;
        if (clan == null) {
            NoClanState();
            return;
        }
        HasClanState();
    }
    private void OnInternetConectionLost() {
        Close();
    }

    protected override void OnEnable() {
        base.OnEnable();

        SubscribeToAllTaps();
        InternetConnectionChecker.OnInternetConnectionLost += OnInternetConectionLost;
    }
    protected override void OnDisable() {
        // Unsubscribes before the base teardown so a connection-loss event cannot call Close on a
        // disabled window.
        InternetConnectionChecker.OnInternetConnectionLost -= OnInternetConectionLost;

        base.OnDisable();
        DesubscribeToAllTaps();
    }
    public override void Close(bool _withAnimation = true) {
        if (OnClanWindowsClosed != null) {
            OnClanWindowsClosed();
        }
        // Resetting to NONE means a reopen never matches the guard in a tab handler for the
        // previous state.
        windowState = WindowState.NONE;
        CleanContent();

        if (!Clan.HasClan) {
            // Runs only for players without a clan, passing an empty string to the banner capture.
            CityManager.Instance.BannerCapture.SetDataAndCapture(string.Empty);
        }
        base.Close(_withAnimation);
    }
    private void HasClanState() {
        MyClanState();
    }
    private void NoClanState() {
        FinClanState();
    }
    public void FinClanState() {
        // A player who already has a clan gets the member variant, which shows the My Clan tab
        // instead of Create.
        if (Clan.Current != null) {
            FinClanAsMemberState();
            return;
        }

        windowState = WindowState.FINDCLANSTATE;

        HideAllTheTabs();

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();
        
        joinButtonTab.gameObject.SetActive(true);
        createButtonTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        // Perks stay hidden for players without a clan; the same check repeats in each state.
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();
        // Must come after PutAllTheTabsOff, which resets every tab to the hidden sprite; the
        // reverse order would leave no tab highlighted.
        joinButtonTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    public void FinClanAsMemberState() {
        HideAllTheTabs();

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        windowState = WindowState.FINDCLANSTATEASMEMBER;

        joinButtonTab.gameObject.SetActive(true);
        myClanTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();
        joinButtonTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    private void CreateState() {
        windowState = WindowState.CREATESTATE;

        HideAllTheTabs();

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        joinButtonTab.gameObject.SetActive(true);
        createButtonTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();
        // Create and Edit both build createContentPrefab; only windowState tells the content which
        // mode it is in.
        createButtonTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    public void EditState() {
        windowState = WindowState.EDITSTATE;

        HideAllTheTabs();

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        joinButtonTab.gameObject.SetActive(true);
        myClanTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();
        // Edit highlights the My Clan tab, so the clan tab looks selected while editing.
        myClanTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    public void MyClanState() {
        windowState = WindowState.MYCLANSTATE;

        HideAllTheTabs();

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        joinButtonTab.gameObject.SetActive(true);
        myClanTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();
        myClanTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    public void MyClanStateAsVisitor(Clan _clan) {
        windowState = WindowState.MYCLANSTATEASVISITOR;

        HideAllTheTabs();

        joinButtonTab.gameObject.SetActive(true);
        // In visitor mode the join tab is relabelled as a clan-info tab and highlighted.
        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_VISIT_CLAN_INFO_TAB");
        joinButtonTabTex.ArabicFix();

        myClanTab.gameObject.SetActive(true);
        orbsButton.gameObject.SetActive(true);
        perksButton.gameObject.SetActive(Clan.Current != null);

        CleanContent();
        PutAllTheTabsOff();

        joinButtonTab.sprite = cleanButtonBg;

        // Overrides the visibility set above: players with a clan see My Clan, and players without
        // one see Create.
        if (Clan.Current != null) {
            createButtonTab.gameObject.SetActive(false);
            myClanTab.gameObject.SetActive(true);
        } else {
            createButtonTab.gameObject.SetActive(true);
            myClanTab.gameObject.SetActive(false);
        }

        InstantiateContent(_clan);
    }
    public void MyClanStateAsVisitorSimple(Clan _clan) {
        // Shares CLANWARSVISITOR with ClanWarsVisitor and hides every tab, so neither the
        // highlight nor the tab sprites are touched.
        windowState = WindowState.CLANWARSVISITOR;

        HideAllTheTabs();

        CleanContent();
        InstantiateContent(_clan);
    }
    public void OrbsState() {
        // No HideAllTheTabs here, so tab visibility stays as the previous state left it; only the
        // highlight moves to Orbs.
        windowState = WindowState.ORBSSTATE;
        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        CleanContent();
        PutAllTheTabsOff();
        orbsTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    /// <summary>
    /// Like OrbsState, this keeps the previous tab visibility. It calls InstantiateContent without
    /// a clan, so the perks content receives null.
    /// </summary>
    public void PerksState() {
        windowState = WindowState.PERKSSTATE;

        joinButtonTabTex.text = RebornLocalization.Get("CLAN_WINDOW_JOIN_TAB");
        joinButtonTabTex.ArabicFix();

        CleanContent();
        PutAllTheTabsOff();
        perksTab.sprite = cleanButtonBg;
        InstantiateContent();
    }
    public void ClanWarsVisitor(Clan _clan) {
        windowState = WindowState.CLANWARSVISITOR;

        HideAllTheTabs();

        CleanContent();
        InstantiateContent(_clan);
    }
    public void SubscribeToAllTaps() {
        joinButton.OnClickEvent += OnJoinTabClicked;
        myClanButton.OnClickEvent += OnMyClanTabClicked;
        orbsButton.OnClickEvent += OnOrbsTabClicked;
        perksButton.OnClickEvent += OnPerksTabClicked;
        createButton.OnClickEvent += OnCreateTabClicked;
    }
    public void DesubscribeToAllTaps() {
        // Detaches the same five handlers that SubscribeToAllTaps attaches, so enable/disable
        // cycles do not stack duplicate handlers.
        createButton.OnClickEvent -= OnCreateTabClicked;
        perksButton.OnClickEvent -= OnPerksTabClicked;
        joinButton.OnClickEvent -= OnJoinTabClicked;
        myClanButton.OnClickEvent -= OnMyClanTabClicked;
        orbsButton.OnClickEvent -= OnOrbsTabClicked;
    }
    public void HideAllTheTabs() {
        // Join, My Clan and Create are toggled through their tab images, while Orbs and Perks are
        // toggled through their buttons.
        joinButtonTab.gameObject.SetActive(false);
        myClanTab.gameObject.SetActive(false);
        orbsButton.gameObject.SetActive(false);
        perksButton.gameObject.SetActive(false);
        createButtonTab.gameObject.SetActive(false);
    }

    private void InstantiateContent(Clan _clan = null) {
        // Each prefab must carry the component type cast here; `as` yields null otherwise, and the
        // following Initialize call would then throw.
        switch (windowState) {
            case WindowState.FINDCLANSTATE: {
                    ClanWindowJoinContent _tmpJoinWindow1 = InstantiateBaseContent(joinContentPrefab) as ClanWindowJoinContent;
                    _tmpJoinWindow1.Initialize(this);
                    break;
                }
            case WindowState.FINDCLANSTATEASMEMBER: {
                    ClanWindowJoinContent _tmpJoinWindow = InstantiateBaseContent(joinContentPrefab) as ClanWindowJoinContent;
                    _tmpJoinWindow.Initialize(this);
                    break;
                }
            case WindowState.CREATESTATE: {
                    ClanWindowCreateContent _tmpCreateWindow = InstantiateBaseContent(createContentPrefab) as ClanWindowCreateContent;
                    _tmpCreateWindow.Initialize(this);
                    break;
                }
            case WindowState.EDITSTATE: {
                    ClanWindowCreateContent _tmpEditWindow = InstantiateBaseContent(createContentPrefab) as ClanWindowCreateContent;
                    _tmpEditWindow.Initialize(this);
                    break;
                }
            case WindowState.MYCLANSTATE: {
                    ClanWindowMyClanContent _tmpMyClanWindow = InstantiateBaseContent(myClanPrefab) as ClanWindowMyClanContent;
                    _tmpMyClanWindow.Initialize(this, false, null);
                    break;
                }
            case WindowState.MYCLANSTATEASVISITOR: {
                    ClanWindowMyClanContent _tmpMyClanWindowVisitor = InstantiateBaseContent(myClanPrefab) as ClanWindowMyClanContent;
                    bool _isPartOfTheClan = false;
                    if (Clan.Current != null) {
                        // When the visited clan is the player's own, null is passed so the content
                        // shows it as the player's clan rather than as a visitor.
                        if (Clan.Current.teamId == _clan.teamId) {
                            _isPartOfTheClan = true;
                        }
                    }

                    if (_isPartOfTheClan) {
                        _tmpMyClanWindowVisitor.Initialize(this, false, null);
                    } else {
                        _tmpMyClanWindowVisitor.Initialize(this, false, _clan);
                    }
                    break;
                }
            case WindowState.ORBSSTATE: {
                    ClanWindowOrbContent _tmpOrb = InstantiateBaseContent(orbsContentPrefab) as ClanWindowOrbContent;
                    _tmpOrb.Initialize(this);
                    break;
                }
            case WindowState.PERKSSTATE: {
                    ClanWindowPerksContent _tmpPerks = InstantiateBaseContent(perksContentPrefab) as ClanWindowPerksContent;
                    _tmpPerks.Initialize(this, _clan);
                    break;
                }
            case WindowState.CLANWARSVISITOR: {
                    ClanWindowMyClanContent _tmpMyClanWindowVisitor = InstantiateBaseContent(myClanPrefab) as ClanWindowMyClanContent;
                    // Only this case passes true as the second argument, which marks the clan-wars
                    // visitor view.
                    _tmpMyClanWindowVisitor.Initialize(this, true, _clan);
                    break;
                }
            default:
                break;
        }
    }
    private void CleanContent() {
        foreach (Transform child in mainContent.transform) {
            // Unity's Destroy is deferred to the end of the frame, so old children still exist
            // when the new content is parented in the same call.
            GameObject.Destroy(child.gameObject);
        }
    }
    private void PutAllTheTabsOff() {
        joinButtonTab.sprite = hideButtonBg;
        perksTab.sprite = hideButtonBg;
        createButtonTab.sprite = hideButtonBg;
        myClanTab.sprite = hideButtonBg;
        orbsTab.sprite = hideButtonBg;
    }

    private ClanWindowBaseContent InstantiateBaseContent(ClanWindowBaseContent _content) {
        // The clone is created unparented and then attached to mainContent.
        ClanWindowBaseContent _tmp = Instantiate(_content);
        _tmp.transform.SetParent(mainContent.transform);
        // Zero offsets make the RectTransform edges coincide with its anchors, so content fills
        // the area when its anchors stretch.
        _tmp.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        _tmp.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        // SetParent keeps world scale by default, so local scale is reset to one to undo any
        // parent scaling.
        _tmp.transform.localScale = Vector3.one;

        return _tmp;
    }

    public void GetMyClanAndOpenMyClanTab(Action<bool> _getMyClanFinished = null) {
        Clan.GetMyClan(delegate (bool succes) {
            // Unity's overloaded equality reports a destroyed window as null, so a late callback
            // returns here without touching UI or invoking _getMyClanFinished.
            if (this == null)
                return;

            if (succes && Clan.HasClan) {
                MyClanState();
            }

            if (_getMyClanFinished != null) {
                // Invoked with the fetch result whether or not the clan tab was opened.
                _getMyClanFinished(succes);
            }
        });
    }

    private void OnJoinTabClicked(GameObject _source) {
        // The join tab ignores clicks while already on the join view, while offline, and in the
        // member and visitor variants.
        if (windowState == WindowState.FINDCLANSTATE)
            return;

        if (!GFFOnlineManager.Instance.IsReady()) {
            return;
        }

        if (windowState == WindowState.FINDCLANSTATEASMEMBER || windowState == WindowState.MYCLANSTATEASVISITOR)
            return;

        FinClanState();
    }
    private void OnCreateTabClicked(GameObject _source) {
        if (windowState == WindowState.CREATESTATE)
            return;

        if (!GFFOnlineManager.Instance.IsReady()) {
            return;
        }

        CreateState();
    }
    private void OnMyClanTabClicked(GameObject _source) {
        if (windowState == WindowState.EDITSTATE || windowState == WindowState.MYCLANSTATE)
            return;

        if (!GFFOnlineManager.Instance.IsReady()) {
            return;
        }

        MyClanState();
    }
    private void OnOrbsTabClicked(GameObject _source) {
        if (windowState == WindowState.ORBSSTATE)
            return;

        // Orbs and Perks switch even when the online manager is not ready; the other tabs check
        // readiness first.
        OrbsState();
    }
    private void OnPerksTabClicked(GameObject _source) {
        if (windowState == WindowState.PERKSSTATE)
            return;
        PerksState();
    }
    public void LeaveClan() {
        // Leaving is followed by a fresh clan fetch so that Open(clanBuilding) chooses its state
        // from the updated Clan.Current.
        Clan.LeaveClan(delegate (bool _success) {
            if (this == null)
                return;

            if (_success) {
                Clan.GetMyClan(delegate (bool succes) {
                    // Clan-war state is reset as soon as the fetch returns, even if it failed; the
                    // reopen and the OnClanLeaved event run only on success.
                    ClanWarsManager.Instance.ResetAndCleanClanWar();

                    if (succes) {
                        Open(clanBuilding);
                        if (OnClanLeaved != null)
                            OnClanLeaved();
                    }
                });
                
            }
        });
    }

    /// <summary>
    /// Unscaled time, so pausing or slowing the game's time scale does not delay the refresh.
    /// </summary>
    private float nextClanCheck;
    private void CheckAndRefreshClan() {
        // Pushed forward before the request, so another Open during the next 60 seconds starts no
        // second fetch even while this one is pending.
        nextClanCheck = Time.unscaledTime + 60f;
        Clan.GetMyClan(delegate (bool success) {
            // A failed fetch leaves the current state and content as they are.
            if (!success)
                return;

            if (Clan.HasClan) {
                HasClanState();
            } else {
                NoClanState();
            }
        });
    }
}
