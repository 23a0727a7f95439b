/*
 * Public state only: a material, a rotate flag and a rotate speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class WeaponShowForWhatsNew
{
    public Material materialToChangeTo;
    public bool rotate;
    public float rotateSpeed;
}
