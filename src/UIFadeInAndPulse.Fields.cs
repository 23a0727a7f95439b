/*
 * Private fade-in and pulse settings for a Graphic: delay, fade time, start time, amplitude,
 * frequency, colour and a wobble flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIFadeInAndPulse
{
    private float m_amplitude;
    private Color m_color;
    private float m_delay;
    private float m_fadeTime;
    private float m_frequency;
    private Graphic m_graphic;
    private float m_startTime;
    private bool m_wobble;
}
