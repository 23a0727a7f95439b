/*
 * An event info window's UI: title, description and background; live, preview, completed and
 * season-completed timer objects with their date texts; a completed key; next and special offer
 * buttons; the live event; and a mode of SinglePlayerEventWindow's WindowMode type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventInfoWindow
{
    public GameObject completedTimer;

    public Text descriptionText;

    public string EVENT_COMPLETED_KEY;

    public Image eventBackground;

    public GameObject liveTimer;

    public RebornButton nextButton;

    public GameObject previewTimer;

    public GameObject seasonCompletedTimer;

    public Text textToShowTimer;

    public Text title;

    public Text eventCompletedDateValue;

    public Text eventCompletedSeasonDateValue;

    public Text eventLiveDateValue;

    public Text eventPreviewDateValue;

    public SerializableLiveEvent liveEvent;

    public RewardButton specialOfferButton;

    private SinglePlayerEventWindow.WindowMode windowMode;
}
