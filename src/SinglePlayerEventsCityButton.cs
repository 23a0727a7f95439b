/*
 * Drives a city button for the current live event. It hides itself when there is no event, or when
 * the event is claimed and cannot be replayed. Otherwise it shows either a preview countdown to
 * the start or a live countdown to the end. SetTimer runs every second through InvokeRepeating.
 * When the countdown reaches zero it stops and Refresh picks the next state, so preview flows into
 * live and live into hidden. Clicking the button opens the event info window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsCityButton : MonoBehaviour
    {
        public void Initialize()
        {
            LiveEventData eventData;
            button.OnClickEvent += OnClickButtonHandler;
            liveEvent = LiveEventManager.Instance.currentEvent;

            if (liveEvent == null)
            {
                gameObject.SetActive(false);
                return;
            }

            eventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());

            // An event with no stored data, or one that is unclaimed, always shows; only a claimed
            // event depends on CanBeReplayed.
            if (eventData == null || !eventData.isClaimed)
            {
                InvokeRepeating("SetTimer", 0.0f, 1.0f);
                Refresh();

                return;
            }

            if (!liveEvent.CanBeReplayed)
            {
                gameObject.SetActive(false);
                return;
            }

            InvokeRepeating("SetTimer", 0.0f, 1.0f);
            Refresh();
        }
        
        public void SetTimer()
        {
            double currentTime;
            TimeSpan countDown;

            // time is the start date in the preview state and the end date in the live state; with
            // 90 seconds left, 90 is formatted and the timer keeps ticking.
            countDown = time - TimeManager.Instance.GetServerTime();

            currentTime = countDown.TotalSeconds;

            if (currentTime <= 0)
            {
                // The timer is cancelled before Refresh because PreviewState and LiveState each
                // start a fresh repeating SetTimer.
                CancelInvoke("SetTimer");
                Refresh();
            }
            else
            {
                UpdateTimer(currentTime, currentTimer);
            }
        }

        public void UpdateTimer(double _time, Text _timerText)
        {
            // This writes to the currentTimer field, not to the _timerText argument, so the label
            // chosen by the state methods is the one updated.
            currentTimer.text = Reborn.TaskManaging.Task<TaskTypes>.GetFormatedDate((float)_time);
        }

        public void OnDestroy()
        {
            button.OnClickEvent -= OnClickButtonHandler;
        }

        public void OnClickButtonHandler(GameObject _source)
        {
            CityHud.Instance.singlePlayerEventInfoWindow.Open();
        }

        public void PreviewState()
        {
            currentTimer = timerPreview;
            localization.SetKey(previewKey);
            time = liveEvent.StartDateTime;
            locked.SetActive(true);
            timerPreviewGameObject.SetActive(true);
            shineBg.SetActive(false);
            timerLiveGameObject.SetActive(false);
            InvokeRepeating("SetTimer", 0.0f, 1.0f);
        }

        public void LiveState()
        {
            currentTimer = timerLive;
            time = liveEvent.EndDateTime;     
            localization.SetKey(liveKey);
            shineBg.SetActive(true);
            timerLiveGameObject.SetActive(true);
            locked.SetActive(false); 
            timerPreviewGameObject.SetActive(false);
            InvokeRepeating("SetTimer", 0.0f, 1.0f);

            if (CityManager.Instance != null)
            {
                CityManager.Instance.CheckIfThereIsACarnival();
            }
        }


        private void Refresh()
        {
            if (liveEvent != null)
            {
                // Preview is used only before the start; after the end, the carnival check runs
                // before the button hides.
                if (liveEvent.CanBePreviewed() && !liveEvent.HasStarted())
                {
                    PreviewState();
                }
                else if (liveEvent.HasFinished())
                {
                    if (CityManager.Instance != null)
                    {
                        CityManager.Instance.CheckIfThereIsACarnival();
                    }

                    gameObject.SetActive(false);
                }
                else if (liveEvent.HasStarted())
                {
                    LiveState();
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
