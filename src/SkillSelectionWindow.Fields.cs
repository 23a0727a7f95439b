/*
 * State of SkillSelectionWindow: an original SkillInfo, a list of its copies under a content
 * parent, preview-mode objects, sounds for opening and selection, and the level and selected flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillSelectionWindow
{
    public List<SkillInfo> skillInfoCopies = new List<SkillInfo>();
    public CanvasGroup canvasGroup;
    public Transform contentParent;
    public GameObject[] m_gameObjectsToEnableInPreview;
    public RebornButton m_previewModeCloseButton;
    public GameObject m_previewUserIsVIP;
    public AudioClip openWindowSound;
    public SkillInfo originalSkillInfo;
    public int skillLevel;
    public bool skillSelected;
    public AudioClip skillSelectedSound;
    public Transform targetSkillAnchor;
    public RebornText title;
}
