/*
 * Gives MerchantChestButton its buttons, reward generator, offer id, price, timer display and
 * label, and a flag for waiting before another purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantChestButton
{
    public bool alwaysShowMerchantPreviewWindow;
    public GFFBuyHardButton buyHardButton;
    public RebornButton chestButton;
    public MerchantRewardGenerator chestRewardGenerator;
    public string consumbleOfferId;
    public Text offerLabel;
    public GFFResourceIconPair price;
    public GameObject timer;
    public Text timerTxt;
    /// <summary>
    /// A bool field, so it reads false until some code sets it.
    /// </summary>
    public bool waitingToBuyAgain;
}
