/*
 * Places the current live event's city button into a placeholder once the game is online.
 * ConfigureTimers runs on enable if initialization is already done, or otherwise from the
 * online-initialized event, and the alreadyConfigured flag limits it to one pass. The component
 * also listens for newly configured live events. For each one it loads a prefab from Resources by
 * the event's path or a default name, instantiates it at most once, and re-initializes the button
 * on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsCityTimer : MonoBehaviour
    {
        private void OnEnable()
        {
            GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
            LiveEventManager.Instance.OnLiveEventConfigured      += CreateTimerForLiveEvent;

            // This covers the case where initialization finished before this component subscribed
            // to the online event.
            if (GameFSM.Instance.IsInitializationDone)
            {
                ConfigureTimers();
            }
        }

        private void OnDisable()
        {
            GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;

            if (LiveEventManager.Instance != null)
            {
                LiveEventManager.Instance.OnLiveEventConfigured -= CreateTimerForLiveEvent;
            }
        }

        private void GameFSM_OnOnlineInitialized()
        {
            ConfigureTimers();
        }

        private void ConfigureTimers()
        {
            if (alreadyConfigured)
                return;
            alreadyConfigured = true;

            if (LiveEventManager.Instance != null && LiveEventManager.Instance.ThereIsALiveEvent())
            {
                SerializableLiveEvent liveEvent = LiveEventManager.Instance.currentEvent;
                CreateTimerForLiveEvent(liveEvent);
            }

            // Moves the multiplayer and city buttons to the end of the sibling order; the event
            // button has already been put first.
            MultiplayerButton.transform.SetAsLastSibling();
            cityButton.transform.SetAsLastSibling();
        }

        public void CreateTimerForLiveEvent(SerializableLiveEvent liveEvent)
        {

            string path;

            // An event whose private prerequisites fail gets no button at all.
            if (liveEvent.MeetPrivatePreRequiremenets(out _))
            {
                path = null;

                if (!string.IsNullOrEmpty(liveEvent.GetCityButtonPath()))
                {
                    path = liveEvent.GetCityButtonPath();
                }
                else
                {
                    path = "DefaultSinglePlayerEventCItyTimer";
                }

                GameObject spEventPrefab = Resources.Load(path) as GameObject;

                if (spEventPrefab != null)
                {
                    // Later events reuse the first instance and only Initialize reruns; Initialize
                    // reads LiveEventManager's current event, not the event passed in here.
                    if (!liveEventTimeAlreadyInstantiated)
                    {
                        GameObject instantiatedEventPrefab = Instantiate(spEventPrefab, placeHolder);
                        instantiatedEventPrefab.transform.localScale = new Vector3(1, 1, 1);
                        spEventCityButton = instantiatedEventPrefab.GetComponent<SinglePlayerEventsCityButton>();
                        liveEventTimeAlreadyInstantiated = true;
                    }

                    if (spEventCityButton != null)
                    {
                        spEventCityButton.Initialize();
                        spEventCityButton.transform.SetAsFirstSibling();
                    }
                }
            }
        }

        public static bool CanShowEvents()
        {
            return true;
        }
    }
