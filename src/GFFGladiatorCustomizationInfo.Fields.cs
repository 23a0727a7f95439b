/*
 * Holds a gladiator's experience and health sliders, power and status labels, and a status icon
 * with three sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorCustomizationInfo
{
    public Slider m_expSlider;
    public Sprite m_healingSprite;
    public Slider m_healthSlider;
    public Text m_powerLabel;
    public Sprite m_restingSprite;
    public Image m_statusIcon;
    public Text m_statusLabel;
    public Sprite m_trainingSprite;
}
