/*
 * Gives LimiterLoot three private fields: an AnimationCurve, a limiter behaviour and a permission
 * object. Only LimiterLoot's own code can set or read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class LimiterLoot
{
    private AnimationCurve m_curve;
    private AbstractLimiterBehaviour m_limiterBehabiour;
    private AbstractPermissionLoot m_permissionLoot;
}
