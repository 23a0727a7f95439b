/*
 * Holds a clan war message's body text, id, action button and enemy banner, plus a constant string
 * equal to its own name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanWarMessage
{
    public Text bodyText;
    public const string CLAN_WARS_MUST_HAVE_CLAN_ERROR = "CLAN_WARS_MUST_HAVE_CLAN_ERROR";
    public string messageId;
}

public partial class UIClanWarMessage
{
    public RebornButton actionButton;
    public UIClanBanner enemyBanner;
}
