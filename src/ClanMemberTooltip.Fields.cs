/*
 * Holds only the currentIndex integer for a clan member tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanMemberTooltip
{
    public int currentIndex;
}
