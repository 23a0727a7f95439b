/*
 * Holds the star images and dash object RarityStars shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class RarityStars
{
    public GameObject dash;
    public Image[] rarityStars;
}
