/*
 * Shows one member's orb request in clan chat: name, message, a progress bar and a donate button.
 * RefreshContent fills the view from an OrbRequest payload, and AddOrbs updates the stored request
 * and refreshes it again. The donate button is wired while the object is enabled and forwards
 * clicks to the parent UIClanChat if the request is recent enough. SetupButtons disables donating
 * on the player's own request or a filled one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UIOrbRequest : MonoBehaviour, IRefreshContent, IExpandable
{
    [SerializeField]
    private RebornButton donateButton;

    [SerializeField]
    private Text playerNameText;

    [SerializeField]
    private Text userMessage;

    [SerializeField]
    private Slider progressBar;

    [SerializeField]
    private Text progressText;

    [SerializeField]
    private Animator barInit;

    [SerializeField]
    private Animator barEnd;

    private void OnEnable()
    {
        donateButton.OnClickEvent += DonateButton_OnClickEvent;
    }

    private void OnDisable()
    {
        donateButton.OnClickEvent -= DonateButton_OnClickEvent;
    }

    public void SetExpanded(bool state)
    {
    }

    public void SetExpandedCallback(Action<Transform> callback)
    {
    }

    public string MessageId
    {
        get
        {
            return messageId;
        }
        set
        {
            messageId = value;
        }
    }

    public OrbManager.OrbColor OrbColor
    {
        get
        {
            return requestData.orbColor;
        }
    }

    public OrbRequest RequestData
    {
        get
        {
            return requestData;
        }
    }

    public void RefreshContent(object payload)
    {
        OrbRequest orbRequest = (OrbRequest)payload;
        // Both bar end pieces are hidden first, so a null payload leaves them hidden and keeps the
        // earlier request data.
        barInit.gameObject.SetActive(false);
        barEnd.gameObject.SetActive(false);
        if (orbRequest == null)
        {
            return;
        }
        requestData = orbRequest;
        playerNameText.text = orbRequest.playerName;
        playerNameText.ArabicFix();
        // Maps the donated share onto 0.01 to 1, keeping a sliver of bar visible at zero: 5 of 10
        // gives 0.5 * 0.99 + 0.01 = 0.505, and none gives 0.01.
        progressBar.value = orbRequest.totalDonated * 1f / orbRequest.totalRequested * 0.99f + 0.01f;
        progressText.text = string.Format("{0} / {1}", orbRequest.totalDonated, orbRequest.totalRequested);
        if (firstRefresh)
        {
            firstRefresh = false;
        }
        barInit.gameObject.SetActive(progressBar.value > 0f);
        barEnd.gameObject.SetActive(progressBar.value == 1f);
        userMessage.text = orbRequest.customMessage;
        userMessage.ArabicFix();
        SetupButtons();
    }

    public void OnToggleExpanded(bool state)
    {
        SetExpanded(state);
    }

    public void DonateButton_OnClickEvent(GameObject _source)
    {
        TimeSpan timeSpan = DateTime.UtcNow - requestData.time;
        // 0.45833334 days is 11 hours; an older request has its button disabled and the click goes
        // no further.
        if (!(timeSpan.TotalDays <= 0.45833334f))
        {
            SetDonateActive(false);
            return;
        }
        // Donating is handled by the enclosing chat view, which gets this row passed in.
        UIClanChat componentInParent = GetComponentInParent<UIClanChat>();
        if (componentInParent != null)
        {
            componentInParent.OnDonateButton(this);
        }
    }

    public void AddOrbs(int amount)
    {
        // Caps the total at the requested amount, so 8 of 10 plus 5 stores 10, not 13.
        requestData.totalDonated += amount;
        if (requestData.totalDonated > requestData.totalRequested)
        {
            requestData.totalDonated = requestData.totalRequested;
        }
        RefreshContent(requestData);
    }

    public void SetDonateActive(bool state)
    {
        donateButton.interactable = state;
    }

    private void SetupButtons()
    {
        // The request counts as yours when the current clan member's id matches its player id;
        // with no current member it never does.
        if (Clan.CurrentMember != null && Clan.CurrentMember.id == requestData.playerId)
        {
            isYourRequest = true;
        }
        else
        {
            isYourRequest = false;
        }
        // Own or fully funded requests cannot receive donations.
        if (isYourRequest || requestData.totalDonated >= requestData.totalRequested)
        {
            SetDonateActive(false);
        }
        else
        {
            SetDonateActive(true);
        }
    }
}
