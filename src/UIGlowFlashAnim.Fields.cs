/*
 * Private glow flash settings: duration, fade, scale, start time and the target CanvasGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIGlowFlashAnim
{
    private float m_duration;
    private float m_fade;
    private float m_scale;
    private float m_startTime;
    private CanvasGroup m_targetGroup;
}
