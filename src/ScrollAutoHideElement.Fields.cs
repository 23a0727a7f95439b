/*
 * State of an element in a scroll view: a margin, an optional last local position, cached
 * transform, behaviours and rect, scroll references and a shown flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ScrollAutoHideElement
{
    public float distanceMargin;
    public Vector3? lastLocalPosition;
    private Transform m_itemTransform;
    private MonoBehaviour[] m_monoArray;
    private Rect m_scrollRect;
    public ScrollRect scroll;
    public bool shown;
    public RectTransform tr;
}
