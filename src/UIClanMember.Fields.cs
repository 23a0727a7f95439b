/*
 * Holds one clan member row: the member data and message id, the name, fame, level and power
 * texts, the accept, reject, promote, demote, kick and leave buttons with their labels, the
 * expansion and player flags, and a disabled alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanMember
{
    public Button acceptButton;
    public GameObject buttonPanel;
    public Button demoteButton;
    public Text demoteText;
    public float disabledAlpha;
    public Text fame;
    public bool isExpanded;
    public bool isPlayer;
    public Button kickButton;
    public Text kickText;
    public Button leaveButton;
    public Text leaveText;
    public Text level;
    public ClanMember memberData;
    public string messageId;
    public Text playerName;
    public Text power;
    public Button promoteButton;
    public Text promoteText;
    public Button rejectButton;
    public GameObject separator;
}
