/*
 * Declares an enemy entry's string id, class icon, thumbnail with its background object, and a
 * locked-state object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerResultEnemyInfo
{
    public string asyncIdDetail;
    public Image classIcon;
    public Thumbnail thumbnail;
    public GameObject thumbnailBackground;
}

public partial class MultiplayerResultEnemyInfo
{
    public GameObject lockedState;
}
