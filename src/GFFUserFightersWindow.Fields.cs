/*
 * Holds a default gladiator info, a gladiator residence and a list of gladiator infos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFUserFightersWindow
{
    public AvailableGladiatorInfo defaultInfo;
    public GladiatorResidence gladiatorHouse;
    public List<AvailableGladiatorInfo> gladiatorsInfoArray;
}
