/*
 * Tracks an orb donation: the blue, green, orange and pink donated counts, the current donation, a
 * maximum, the total so far, the donation id, and the panel's controls and templates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIDonateOrbs
{
    public int blueOrbsDonated;
    public RebornButton closeButton;
    public int currentDonation;
    public Text donateButtonText;
    public int donatedSoFar;
    /// <summary>
    /// This flag is needed because donatedSoFar's default of 0 cannot tell an unset total from a
    /// real zero.
    /// </summary>
    public bool donatedSoFarIsSet;
    public List<ClanChatOrbsTemplate> donationTemplate = new List<ClanChatOrbsTemplate>();
    public int greenOrbsDonated;
    public bool isOpen;
    public int maxDonations;
    public int orangeOrbsDonated;
    public Text orbsDonatedText;
    public List<ClanChatOrbsTemplate> orbsTemplate = new List<ClanChatOrbsTemplate>();
    public int pinkOrbsDonated;
    public UIOrbRequest uiOrbRequest;
}

public partial class UIDonateOrbs
{
    public string currentOrbsDonationId;
}

public partial class UIDonateOrbs
{
    public RebornButton donateButton;
}
