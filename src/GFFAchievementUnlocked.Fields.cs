/*
 * Holds the animator, RectTransform and sound for the achievement-unlocked popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFAchievementUnlocked
{
    /// <summary>
    /// SerializeField lets Unity store this private Animator and set it in the Inspector, while
    /// other classes can't reach it.
    /// </summary>
    [SerializeField] private Animator m_animator;
    public RectTransform myRectTransform;
    public AudioClip sound;
}
