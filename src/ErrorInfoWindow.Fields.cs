/*
 * Declares ErrorInfoWindow's title and message labels and an Action for closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ErrorInfoWindow
{
    public Text msgLabel;
    public Text titleLabel;
}

partial class ErrorInfoWindow
{
    /// <summary>
    /// It is null until a callback is assigned.
    /// </summary>
    public Action closedCallback;
}
