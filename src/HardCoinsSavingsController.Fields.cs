/*
 * Fields of the hard coins savings controller; Instance is readable from anywhere but assignable
 * only inside this class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HardCoinsSavingsController
{
    private static bool _activatedFromDelta;

    public bool addSavingsWhenEarn;

    public bool addSavingsWhenSpend;

    public static HardCoinsSavingsController Instance { get; private set; }

    public float percentajeToAddToTheSavingsNormalized;
}
