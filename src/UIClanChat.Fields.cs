/*
 * Holds the clan chat view's state: the clan and its id, the input, scroll and paging controls,
 * the message lists, the busy, setup and registration flags, and the donation and orb-request
 * panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanChat
{
    public CanvasGroup chatCanvasGroup;
    public InputField chatInput;
    public Clan clanData;
    public string clanId;
    public Text clanName;
    public RebornButton closeButton;
    public bool dateUpdateRequired;
    public RebornButton downButton;
    public int downTargetIndex;
    /// <summary>
    /// Created with four elements rather than left null.
    /// </summary>
    public Vector3[] fourCornerArray = new Vector3[4];
    public bool hasClan;
    public bool hasHistory;
    /// <summary>
    /// Starts empty, as does scrollerMessages.
    /// </summary>
    public List<int> importantMessages = new List<int>();
    public bool isBusy;
    public bool isFirstBuild;
    public bool isRegistered;
    public bool isSetup;
    /// <summary>
    /// This is not a constant: it starts at 50 but is an ordinary field, so it can be reassigned.
    /// </summary>
    public int PAGE_SIZE = 50;
    public int realMessageCount;
    public List<ClanMessage> scrollerMessages = new List<ClanMessage>();
    public UIScrollRect scrollRect;
    public RectTransform scrollRectTransform;
    public Image sendIcon;
    public RebornButton upButton;
    public int upTargetIndex;
}

public partial class UIClanChat
{
    public UIDonateOrbs donatePanel;
    public UIOrbRequest[] orbRequests;
    public int SHORT_THRESHOLD;
    public UIClanChatTemplate[] visibleMessages;
}

public partial class UIClanChat
{
    public Image blockInput;
    public RebornButton sendButton;
}
