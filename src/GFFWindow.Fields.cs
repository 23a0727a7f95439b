/*
 * Fields of the partial GFFWindow class: per-window background, close button, parent window and
 * flags, plus two static members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFWindow
{
    public GameObject background;
    public RebornButton closeButton;
    public bool closeIfBackgroundIsClicked;
    /// <summary>
    /// Static: a single flag and a single window stack shared by every window; the stack starts
    /// empty.
    /// </summary>
    public static bool closingAll;
    public bool hidden;
    public GameObject instancedBackground;
    private bool m_lowFrameRate;
    public static Stack<GFFWindow> openedWindowsStack = new Stack<GFFWindow>();
    public GFFWindow parentWindow;
    public bool popUpWindow;
}
