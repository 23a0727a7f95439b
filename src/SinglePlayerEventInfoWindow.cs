/*
 * Shows the current live event with a countdown that moves through several modes. Open hides the
 * resources HUD, subscribes the button handlers, fills the title and description from
 * localization, starts an image download for the background and enters preview mode. Each mode
 * method turns on one of four timer objects, picks the text to write into and schedules SetTimer
 * to run every second. SetTimer counts down to the event start in preview mode and to its end
 * otherwise. At zero it moves preview to live, and it closes the window from live or completed.
 * Close restores the HUD and removes the handlers.
 */
using System;
using static SinglePlayerEventWindow;
using DG.Tweening;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventInfoWindow : GFFWindow
{
    public void Open()
    {
        base.Open();

        DisableHud();
        eventBackground.color = Color.white;
        // The background stays hidden until ImageDonwloaded supplies a sprite.
        eventBackground.gameObject.SetActive(false);

        nextButton.OnClickEvent += OnNextButtonClickedHandler;
        specialOfferButton.OnOpenStore += OnOpenStore;

        specialOfferButton.Initialize();

        liveEvent = LiveEventManager.Instance.currentEvent;
        // With no current event the handlers are still subscribed, so Close still removes them,
        // but no text is set and no timer is started.
        if (liveEvent == null)
        {
            return;
        }

        // The next button appears only when the event has matches that can be played.
        nextButton.gameObject.SetActive(liveEvent.ThereIsLiveMathesAndCanBePlayed());
        title.text = RebornLocalization.Get(liveEvent.GetTitleKey());
        title.ArabicFix();
        descriptionText.text = RebornLocalization.Get(liveEvent.GetDescKey());
        descriptionText.ArabicFix();

        // Without an image URL no download starts, and the background stays hidden.
        if (!string.IsNullOrEmpty(liveEvent.GetImgUrl()))
        {
            ImageDownloader.Instance.GetImage(liveEvent.GetImgUrl(), ImageDonwloaded);
        }

        // The window always starts in preview mode. If the start time has already passed, the
        // first SetTimer call switches it to live mode at once.
        PreviweMode();
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        EnabledHud();

        nextButton.OnClickEvent -= OnNextButtonClickedHandler;
        specialOfferButton.OnOpenStore -= OnOpenStore;
    }

    public void ImageDonwloaded(Texture2D _image)
    {
        // The sprite covers the whole texture, with its pivot at the centre.
        var tmp = Sprite.Create(_image, new Rect(0, 0, _image.width, _image.height), new Vector2(0.5f, 0.5f));
        eventBackground.sprite = tmp;
        // With From, the image fades in from alpha 0 to its current alpha over 0.25 seconds.
        eventBackground.DOFade(0, 0.25f).From();
        eventBackground.gameObject.SetActive(true);
    }

    public void PreviweMode()
    {
        windowMode = WindowMode.Preview;
        previewTimer.SetActive(true);
        liveTimer.SetActive(false);
        completedTimer.SetActive(false);
        seasonCompletedTimer.SetActive(false);

        textToShowTimer = eventPreviewDateValue;
        // SetTimer runs once here so the text is filled at once, and InvokeRepeating then calls it
        // by name every second after that. The string must match the method name.
        SetTimer();
        InvokeRepeating("SetTimer", 0, 1);
    }

    public void LiveMode()
    {
        windowMode = WindowMode.Live;
        previewTimer.SetActive(false);
        liveTimer.SetActive(true);
        completedTimer.SetActive(false);
        seasonCompletedTimer.SetActive(false);

        textToShowTimer = eventLiveDateValue;
        SetTimer();
        InvokeRepeating("SetTimer", 0, 1);
    }

    public void CompletedMode()
    {
        windowMode = WindowMode.Completed;
        previewTimer.SetActive(false);
        liveTimer.SetActive(false);
        completedTimer.SetActive(true);
        seasonCompletedTimer.SetActive(false);

        textToShowTimer = eventCompletedDateValue;
        SetTimer();
        InvokeRepeating("SetTimer", 0, 1);

        // In completed mode the event description is replaced by the completed-event text.
        descriptionText.text = RebornLocalization.Get(EVENT_COMPLETED_KEY);
        descriptionText.ArabicFix();
    }

    public void CompletedModeSeason()
    {
        // Season completion reuses WindowMode.Completed. SetTimer therefore counts down to
        // EndDateTime and closes the window at zero, as in CompletedMode. Only the timer object
        // and its text field differ.
        windowMode = WindowMode.Completed;
        previewTimer.SetActive(false);
        liveTimer.SetActive(false);
        completedTimer.SetActive(false);
        seasonCompletedTimer.SetActive(true);

        textToShowTimer = eventCompletedSeasonDateValue;
        SetTimer();
        InvokeRepeating("SetTimer", 0, 1);

        descriptionText.text = RebornLocalization.Get(LiveEventManager.Instance.currentEvent.GetDescKey());
        descriptionText.ArabicFix();
    }

    public void SetTimer()
    {
        // For a mode the switch below does not list, endTime stays MinValue. The remaining time is
        // then negative, so the timer is cancelled and the mode is left unchanged.
        DateTime endTime = DateTime.MinValue;
        
        if (liveEvent == null)
        {
            return;
        }
        else
        {

            switch (windowMode)
            {
                case WindowMode.Preview:
                    endTime = liveEvent.StartDateTime;
                    break;
                case WindowMode.Live:
                case WindowMode.Completed:
                    endTime = liveEvent.EndDateTime;
                    break;
            }
        }

        // The remaining time is in seconds. With an end at 10:00:30 and server time 10:00:00 it is
        // 30, which UpdateTimer formats.
        var timeToPreviewEnds = endTime.Subtract(TimeManager.Instance.GetServerTime()).TotalSeconds;
        if (timeToPreviewEnds <= 0)
        {
            // The repeating call is cancelled before the mode changes, so LiveMode can schedule
            // its own.
            CancelInvoke("SetTimer");
            var compeleteType = windowMode;

            switch (compeleteType)
            {
                case WindowMode.Preview:
                    LiveMode();
                    break;
                case WindowMode.Live:
                    Close();
                    break;
                case WindowMode.Completed:
                    Close();
                    break;
            }
        }
        else
        {
            UpdateTimer(timeToPreviewEnds, textToShowTimer);
        }
    }

    public void UpdateTimer(double _time, Text _text)
    {
        _text.text = Task<TaskTypes>.GetSpecialFormatedTime((float)_time);
    }

    #region Event Handling
    /// <summary>
    /// This closes the window, asks the map to move its camera to the event when the map is next
    /// entered, records the interaction and then loads the map scene.
    /// </summary>
    public void OnNextButtonClickedHandler(GameObject _source)
    {
        Close();
        MapManager.MapManagerGenerateSinglePlayerEventState.MoveCameraToEventNextTimeWeEnterInMap();
        EventTracker.Instance.UIInteraction("GoTo", "WorldMap", "Scene");

        GameFSM.Instance.GoToMapScene();
    }

    /// <summary>
    /// Opening the store from the special offer button closes this window.
    /// </summary>
    public void OnOpenStore()
    {
        Close();
    }

    #endregion
    public void DisableHud()
    {
        CityHud.Instance.DisableResourcesHud();
    }

    public void EnabledHud()
    {
        CityHud.Instance.ActivateResourcesHud();
    }
}
