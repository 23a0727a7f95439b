/*
 * The only field of the partial GFFShopMessagePopup class: a transform for the message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFShopMessagePopup
{
    public Transform messageTr;
}
