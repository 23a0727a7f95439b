/*
 * Shows one game offer as a shop column. Initialize stores the offer, shows either the countdown
 * timer or the description according to the offer's showDuration flag, and starts a once-a-second
 * refresh. Clicking opens the offers window with a layout and title key chosen by typeOfOffer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class GameOfferInsideShopColumn : MonoBehaviour
{
    public void Initialize(GameOffer _offer)
    {
        offer = _offer;

        if (!offer.properties.showDuration)
        {
            timer.gameObject.SetActive(false);
            desc.gameObject.SetActive(true);
        }
        else
        {
            timer.gameObject.SetActive(true);
            desc.gameObject.SetActive(false);
        }

        // The refresh runs even when the timer is hidden, because SetTimer also hides the column
        // once the offer expires.
        InvokeRepeating("SetTimer", 0f, 1f);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means the column holds the click handler
    /// only while active, including after SetTimer deactivates it.
    /// </summary>
    public void OnEnable() => button.OnClickEvent += OnButtonClicked;
    public void OnDisable() => button.OnClickEvent -= OnButtonClicked;

    private void OnButtonClicked(GameObject _source)
    {
        if (typeOfOffer == ETypeOfOffer.StarterPack)
        {
            GladiatorShopWindows.Instance.OpenOffersWindow("StarterPackColumn", offer, "STARTER_PACK_TITLE");
        }
        else
        {
            GladiatorShopWindows.Instance.OpenOffersWindow("SpecialOfferColumn", offer, "SPECIAL_OFFER");
        }
    }

    public void SetTimer()
    {
        // Measured against server time: an expiry 90 seconds after the server's current time gives
        // 90, shown formatted; a negative span ends the refresh.
        TimeSpan time = offer.properties.expireDate - TimeManager.Instance.GetServerTime();

        if (time.TotalSeconds < 0)
        {
            gameObject.SetActive(false);
            CancelInvoke("SetTimer");

            return;
        }

        timer.text = Task<ResourceTypes>.GetSpecialFormatedTime((float)time.TotalSeconds);
    }
}
