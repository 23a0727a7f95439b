/*
 * Fields of a fighter-type unlock card: images, labels and buttons for its locked, unlocked and
 * coming-soon looks, the hero it shows, and hero resources with their tooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorUnlockedUI
{
    public HeroesTokensTooltipButton heroResourceTooltip;
    public RebornButton buttonInfoGladiator;
    public Text comingSoonText;
    public Color disabledFullBodyColor;
    public Material disabledMaterial;
    public Image fighterImage;
    public FighterTypeUnlockSO fighterUnlockTable;
    /// <summary>
    /// getItHeroButton and unlockHeroButton are GFFMultiResourceButtons, unlike unlockButton, a
    /// RebornButton.
    /// </summary>
    public GFFMultiResourceButton getItHeroButton;
    public HeroFigtherSO hero;
    public Image heroResourceImage;
    public Text heroResourceText;
    public GameObject heroResources;
    public Text hqLevel;
    public bool isComingSoon;
    public bool isFullBody;
    public bool isInDeveloperScene;
    public Image lockedBgImage;
    public Image lockedImage;
    public bool showHqLevel;
    public RebornButton unlockButton;
    public GFFMultiResourceButton unlockHeroButton;
}
