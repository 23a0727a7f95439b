/*
 * Gives MoreInfoView its fighter, the texts for each stat, the name, level, rank and power,
 * images, rarity stars, detail rows and a hire-button prefab with its anchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MoreInfoView
{
    public Text armorValueTxt;
    public Text attackValueTxt;
    public Image classImg;
    public Text damageValueTxt;
    public FighterDetailRow defaultRow;
    public Text defenseValueTxt;
    /// <summary>
    /// Has no initializer, so the list is null until some code assigns it; defaultRow is kept as a
    /// separate FighterDetailRow.
    /// </summary>
    public List<FighterDetailRow> detailRowsList;
    public CityFighter fighter;
    public Text fighterDescriptionText;
    public RenderTextureImage fighterImg;
    public Text fighterNameTxt;
    public Text healthValueTxt;
    public Transform hireBtnAnchor;
    public Text levelTxt;
    public Text movementValueTxt;
    /// <summary>
    /// A prefab for the hire button, with hireBtnAnchor held as the Transform to place it under.
    /// </summary>
    public GFFMultiResourceButton multiResourceHireBtnPrefab;
    public Text powerText;
    public Text rankTxt;
    public RarityStars rarityStars;
}
