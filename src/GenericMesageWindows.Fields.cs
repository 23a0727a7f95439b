/*
 * Fields of a message window: title and message labels, a close button, an opened flag, a success
 * flag and an optional timed auto close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GenericMesageWindows
{
    public bool AutoClose;
    public float AutocloseTime;
    public RebornButton CloseBtn;
    public float currrentAutocloseTime;
    public bool IsOpened;
    public Text msg;
    public bool SuccessMessage;
    public Text title;
}
