/*
 * Declares the static BoosterManager field instance, a single value that the whole type shares.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BoosterManager
{
    public static BoosterManager instance;
}
