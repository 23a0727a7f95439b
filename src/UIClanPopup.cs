/*
 * Switches the clan popup between its in-clan and no-clan layouts for a given clan and selects the
 * matching tab toggle. Open shows the popup and refreshes it from Clan.Current. A one-shot
 * skipNextRefresh flag lets a single refresh leave the in-clan toggle alone. CloseAllPanels hides
 * every panel under panelRoot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class UIClanPopup : MonoBehaviour, IRefreshContent
{
    #region Attributes
    #region Unity Editor Fields
    [Header("Clan Popup Unity Editor Fields")]
    [SerializeField]
    private Text clanName;

    [SerializeField]
    private Image clanBanner;

    [SerializeField]
    private Image clanPermission;

    [SerializeField]
    private Text clanDescription;

    [SerializeField]
    private Text clanLanguage;

    [SerializeField]
    private UIClanBanner clanBannerInfo;
    #endregion

    #region Unity Editor - Ingame fields
    [Space]
    [SerializeField]
    private Text clanRank;

    [SerializeField]
    private Text clanLevel;

    [SerializeField]
    private Text clanPower;

    [SerializeField]
    private Text clanMembers;

    [SerializeField]
    private Text clanCreation;

    [SerializeField]
    private Text clanTicketCap;

    [SerializeField]
    private Text clanTotalFame;

    [SerializeField]
    private Slider clanTotalFameProgress;

    [SerializeField]
    private Text clanTotalFameCurrent;

    [SerializeField]
    private Text clanTotalFameOneBefore;

    [SerializeField]
    private Text clanTotalFameOneAfter;

    [SerializeField]
    private Text clanTotalFameTwoAfter;

    [SerializeField]
    private Text clanTotalFameTreeAfter;

    [SerializeField]
    private Text clanTotalFameFourAfter;
    #endregion

    #region Unity Editor Fields - Lists
    [Header("List Fields")]
    [SerializeField]
    private Transform panelRoot;
    #endregion
    #endregion

    #region Unity Editor Fields - Toggle
    [Header("Toggle Fields")]
    [SerializeField]
    private GameObject noClanRoot;

    [SerializeField]
    private GameObject inClanRoot;

    [SerializeField]
    private Toggle noClanToggle;

    [SerializeField]
    private Toggle inClanToggle;
    #endregion

    #region Public Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshContent(System.Object payload)
    {
        // A null payload means the player has no clan. A non-null payload that is not a Clan
        // throws on this cast.
        Clan data = (Clan)payload;
        hasClan = (data != null);

        inClanRoot.SetActive(hasClan);
        noClanRoot.SetActive(!hasClan);

        if (hasClan)
        {
            // The roots above are updated on every call. This flag only suppresses the toggle
            // step, and it is cleared after one skip, so the next refresh with a clan selects the
            // tab again.
            if (!skipNextRefresh)
            {
                inClanToggle.isOn = true;
                // Assigning the isOn value a toggle already has raises no event, so the listeners
                // are invoked directly to make sure the in-clan content is shown.
                inClanToggle.onValueChanged.Invoke(true);

            }
            else
            {
                skipNextRefresh = false;
            }
        }
        else
        {
            // The no-clan branch ignores skipNextRefresh, which stays set until a refresh with a
            // clan clears it.
            noClanToggle.isOn = true;
            noClanToggle.onValueChanged.Invoke(true);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Open()
    {
        // The object is activated before refreshing, so the roots and toggles are set on an active
        // hierarchy.
        gameObject.SetActive(true);
        RefreshContent(Clan.Current);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Close()
    {
        gameObject.SetActive(false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CloseAllPanels(bool state)
    {
        // A false state does nothing, so panels are only ever hidden here, never shown.
        if(state)
        {
            int count = panelRoot.childCount;

            for (int i = 0; i < count; ++i)
                panelRoot.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion
}
