/*
 * Declares ChestRewardInfo's references and state, plus a nested FxsOptionsForRarities whose
 * fields are split over two partial blocks. Each FxsOptionsForRarities pairs a Rarity with two
 * particle systems and two animation flags. The outer class keeps an array of these options and
 * one selected entry, along with image arrays to recolor or rematerial, a coroutine and sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

partial class ChestRewardInfo
{
    public AudioClip appearSound;
    public GameObject backImage;
    public Material blackAndWhiteMaterial;
    public Image border;
    public ParticleSystem cachedParticles;
    public FxsOptionsForRarities[] fxsForRarities;
    public Image[] imagesToChangeMaterial;
    public Image[] imagesToTintWithRarityColor;
    public bool initialized;
    public SmartCoroutine itemCoroutine;
    public GameObject[] objectsToDisableWhenHide;
    public FxsOptionsForRarities selectedFxsOptions;
    public Animation specialAnimation;
    public AudioClip specialAppearSound;
    public Thumbnail thumbnail;
}
partial class ChestRewardInfo
{
    partial class FxsOptionsForRarities
    {
        public ParticleSystem particles;
    }
}

partial class ChestRewardInfo
{
    partial class FxsOptionsForRarities
    {
        public ParticleSystem specialParticles;
        public bool appearAnimation;
        public bool animationBeforeOpen;
        public Rarity rarity;
    }
}
