/*
 * Wraps Unity Ads rewarded video behind a static Instance set in Awake, which also initializes the
 * ads SDK with the serialized Android game id when the platform is supported and not yet
 * initialized. ShowVideo plays the rewarded zone only when it is ready. The show result reaches
 * OnRewardedVideo subscribers as true only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using GameSparks.Api;

public class GFFAdsManager : MonoBehaviour
{
    [SerializeField]
    private string androidGameId;

    [SerializeField]
    private string rewardedVideosZoneId;

    public static GFFAdsManager Instance
    {
        get;
        private set;
    }

    public static event Action<bool> OnRewardedVideo;

    void Awake()
    {
        Instance = this;

        string gameId = androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, false);
        }
    }

    private void OnDestroy()
    {
        Instance = null;
        // Clearing the static event drops every subscriber with this manager, so a later instance
        // starts with none attached.
        OnRewardedVideo = null;
    }

    public bool IsVideoAdsEnable()
    {
		return true;
    }

    public bool IsVideoAvailable()
    {
        return IsVideoAdsEnable() && Advertisement.IsReady(rewardedVideosZoneId);
    }
    public void ShowVideo()
    {
        ShowOptions showOptions= new ShowOptions { resultCallback = HandleShowResult };

        if (!IsVideoAvailable())
            return;

        GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60f);
        Advertisement.Show(rewardedVideosZoneId, showOptions);
    }

    private void HandleShowResult(ShowResult _result)
    {
        if (OnRewardedVideo!=null)
        {
            OnRewardedVideo(_result == ShowResult.Finished);
        }
    }

}
