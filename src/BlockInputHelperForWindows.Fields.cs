/*
 * Declares a static count that every instance shares, plus two per-instance flags for restoring
 * camera move and zoom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class BlockInputHelperForWindows
{
    public static int blockingWindowsOpened;
    private bool m_restoreCameraMove;
    private bool m_restoreCameraZoom;
}
