/*
 * The arrow's animation and sound, plus a collision-detection flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinArrowController
{
    public Animation arrowAnimation;

    public bool detectCollision;

    public AudioClip arrowSound;
}
