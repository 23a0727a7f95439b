/*
 * A tokens tooltip button: its hero, title key and token sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroesTokensTooltipButton
{
    public HeroFigtherSO hero;
    public string titleKey;
    public Sprite tokenSprite;
}
