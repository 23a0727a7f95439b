using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillSelectionWindow
{
    public CanvasGroup canvasGroup;
    public Transform contentParent;
    public GameObject[] m_gameObjectsToEnableInPreview;
    public RebornButton m_previewModeCloseButton;
    public GameObject m_previewUserIsVIP;
    public AudioClip openWindowSound;
    public GameObject originalSkillInfo;
    public int skillLevel;
    public bool skillSelected;
    public Transform targetSkillAnchor;
    public RebornText title;
}
