/*
 * A gladiator thumbnail: a name label and a Thumbnail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorThumbnail
{
    public Text gladiatorName;
    public Thumbnail thumbnail;
}
