/*
 * Keeps private Animator and Graphic references, setup and TV-clip flags, a sleep time with a
 * pending-sleep flag, and a callback action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIAnimatorManager
{
    private Animator m_animator;
    private float m_animatorSleepAt;
    private bool m_animatorSleepSoon;
    private Graphic m_graphic;
    private bool m_hasTVClips;
    private bool m_isSetup;
    private bool m_isTV;
}

partial class UIAnimatorManager
{
    private Action m_callback;
}
