/*
 * One player's score row: a background image, texts for position, name, score and combat count,
 * and par, no-par and player colors set on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsPlayerScoreInfo
{
    public Image backGoundImage;
    public Text numberOfCombats;
    public Text playerName;
    public Text position;
    public Text score;
}

public partial class ClanWarsPlayerScoreInfo
{
    public Color noParColor;
    public Color parColor;
    public Color playerColor;
}
