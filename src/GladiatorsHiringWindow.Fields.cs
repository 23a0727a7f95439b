/*
 * Fields of the hiring window: an open button and a scroll rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorsHiringWindow
{
    public RebornButton openButton;
    public ScrollRect scroll;
}
