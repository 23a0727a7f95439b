/*
 * Shows one reward: an image, amount text, particle effect and appear sound, with sprites for
 * items, consumables and four statue materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinRewardsComponent
{
    public Text amountText;

    public ParticleSystem particleEffect;

    public Image rewardImage;

    public AudioClip appearSound;

    public Sprite consumableSprite;

    public Sprite itemSprite;

    public Sprite statueGoldSprite;

    public Sprite statueMarbleSprite;

    public Sprite statueSilverSprite;

    public Sprite statueWoodSprite;
}
