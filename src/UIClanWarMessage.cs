/*
 * Shows a clan war message in chat: the enemy clan's name in a localized versus line and its
 * banner, both taken from the message's extra data. Its action button is hooked up only while the
 * object is enabled. A click sends the player either to the clan wars scene or to the clan war
 * info window, depending on the current war state. The expand interface methods do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class UIClanWarMessage : MonoBehaviour, IRefreshContent, IExpandable
{
    #region Private Attributes
    public string MessageId
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
                    get { return messageId; }
        [MethodImpl(MethodImplOptions.NoInlining)]
                    set { messageId = value; }
    }
    #endregion

    #region Unity Behaviour Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached while
        // enabled, even across repeated enable/disable cycles.
        actionButton.OnClickEvent += ActionButton_OnClickEvent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        actionButton.OnClickEvent -= ActionButton_OnClickEvent;
    }
    #endregion

    #region IExpandable Implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetExpanded(bool state)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetExpandedCallback(Action<Transform> callback)
    {

    }
    #endregion
    #region IRefreshProtocol implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshContent(System.Object payload)
    {
        ClanMessage message = (ClanMessage)payload;

        if (message != null && message.ExtraData != null)
        {
            // ExtraData must be a string array. Entry 0 is the enemy clan name and entry 1 its
            // banner string, so fewer than two entries leaves the message unchanged.
            string[] extraData = (string[])message.ExtraData;
            if (extraData != null && extraData.Length >= 2)
            {
                string enemyClan = extraData[0];
                string enemyBannerString = extraData[1];
                bodyText.text = RebornLocalization.Get("CLAN_CHAT_VERSUS", new string[] { enemyClan });
                bodyText.ArabicFix();
                // The banner is drawn with level 0.
                enemyBanner.RefreshContent(enemyBannerString, 0);

                // Without a city HUD the click handler would do nothing, so the button is
                // disabled. It is not re-enabled here when a HUD exists.
                if (CityHud.Instance == null)
                {
                    actionButton.interactable = false;
                }
            }
        }
    }
    #endregion

    #region Events
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ActionButton_OnClickEvent(GameObject _source)
    {
        if (CityHud.Instance != null)
        {
            // A player without a clan only gets the localized error and stays where they are.
            if (Clan.Current == null)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(CLAN_WARS_MUST_HAVE_CLAN_ERROR), true);
            }
            else
            {
                ClanWarState state = ClanWarsManager.Instance.ClanWarState;
                // Only the preview and war states lead to the scene. Any other state opens the
                // info window instead.
                if (state == ClanWarState.InPreview || state == ClanWarState.InWar)
                {
                    EventTracker.Instance.UIInteraction("GoTo", "ClanWars", "Scene");
                    GFFWindow.CloseAll(null);
                    GameFSM.Instance.GoToClanWarsScene();
                }
                else
                {
                    // All open windows are closed first so the info window opens on its own.
                    GFFWindow.CloseAll(null);
                    CityHud.Instance.clanWarInfoWindow.Open();
                }
            }
        }
    }
    #endregion
}
