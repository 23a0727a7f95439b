/*
 * A city button for single player events: the button, lock and shine objects, live and preview
 * timer objects and texts, their keys and localization, a DateTime and the live event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsCityButton
{
    public RebornButton button;

    public Text currentTimer;

    public GameObject locked;

    public GameObject shineBg;

    public DateTime time;

    public GameObject timerLiveGameObject;

    public GameObject timerPreviewGameObject;

    public SerializableLiveEvent liveEvent;

    public string liveKey;

    public CustomLocalization localization;

    public string previewKey;

    public Text timerLive;

    public Text timerPreview;
}
