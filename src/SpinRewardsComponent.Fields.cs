using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinRewardsComponent
{
    public Text amountText;

    public ParticleSystem particleEffect;

    public Image rewardImage;
}
