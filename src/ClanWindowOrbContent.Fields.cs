/*
 * The orbs tab: a clan building, a chat history list, an ask-clan button, a storehouse bar, bonus
 * bars, the flags hasChat and checkClanHistoryForTheAskButton, and maxRequestOrbs; both lists
 * start empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowOrbContent
{
    public ClanBuilding building;
    public List<ClanMessage> chatHistory = new List<ClanMessage>();
    public bool checkClanHistoryForTheAskButton;
    public bool hasChat;
    public int maxRequestOrbs;
}

public partial class ClanWindowOrbContent
{
    public RebornButton askClanButton;
    public List<ClanWindowOrbContentOrbsBonusBar> bonusBars = new List<ClanWindowOrbContentOrbsBonusBar>();
    public ClansWindowOrbContentGeneralBarAndResources storehouseBar;
}
