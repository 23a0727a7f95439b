/*
 * Holds FlagBehaviour's UI references: two RectTransforms, an opened and a closed Vector2 size, a
 * size offset and a tween time, a set of RebornButtons with the image of the close button, and
 * flags for whether it is set up, shown and checks spectators.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class FlagBehaviour
{
    public UnityEngine.RectTransform buttonsGrpTr;
    public bool checkSpectator;
    public Vector2 closedSize;
    public UnityEngine.RectTransform flagTr;
    public UnityEngine.GameObject giveFeedBackButton;
    public GameObject groupObj;
    public RebornButton logBtn;
    public bool m_isSetup;
    public RebornButton messagesAndSocailBtn;
    public float offsetFlagSize;
    public RebornButton onlineResultsBtn;
    public Vector2 openedSize;
    public RebornButton rankingBtn;
    public RebornButton settingsBtn;
    public bool shown;
    public float tweenTime;
    public RebornButton xBtn;
    public Image xButtonImage;
}
