/*
 * Holds a rarity card's image, ok image, particles, consumed sound and the RewardCollection it
 * shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class RarityCard
{
    public AudioClip cardConsumed;
    public Image image;
    public Image okImage;
    public ParticleSystem particles;
    public RewardCollection reward;
}
