/*
 * Holds the update news window's content transform, static instance, news image and path,
 * more-info button and url, and an id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UpdateNewsWindow
{
    public Transform content;
    public static UpdateNewsWindow instance;
    private Image m_newsImage;
    private string m_newsImagePath;
    public RebornButton moreInfo;
    public string moreInfoUrl;
}

partial class UpdateNewsWindow
{
    public string id;
}
