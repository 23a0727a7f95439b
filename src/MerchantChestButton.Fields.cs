using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantChestButton
{
    public bool alwaysShowMerchantPreviewWindow;
    public RebornButton buyHardButton;
    public RebornButton chestButton;
    public MerchantRewardGenerator chestRewardGenerator;
    public string consumbleOfferId;
    public Text offerLabel;
    public GameObject price;
    public GameObject timer;
    public Text timerTxt;
    public bool waitingToBuyAgain;
}
