/*
 * Loads another player's city and switches to it, and returns to the player's own city afterwards.
 * VisitCity runs VisitCoroutine on the shared instance, first stopping any visit already in
 * progress. The coroutine downloads the player's user info, then the game data it points to,
 * checks that the two game versions are compatible, and then changes scene. LeaveCity stops the
 * coroutine and, while isVisiting is set, resets tasks and reloads the local city.
 */
using Reborn.TaskManaging;
using System.Collections;
using UnityEngine;

public partial class VisitCityManager : MonoBehaviour
{
    public bool IsVisiting
    {
        get
        {
            return isVisiting;
        }
    }

    private void Awake()
    {
        // The first instance to wake becomes the shared one; later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        // Destroying this component clears the shared instance reference.
        instance = null;
    }

    public void VisitMyCityAsSpectator()
    {
        VisitCity(GameFSM.userSaveGame.GetUserInfo().GetUserId(false), "Development");
    }

    public void VisitCity(string playerId, string _actionDetail)
    {
        if (instance == null)
        {
            return;
        }
        // Stopping the earlier coroutine ensures only one visit download runs at a time.
        if (instance.coroutine != null)
        {
            instance.StopCoroutine(instance.coroutine);
        }
        instance.coroutine = instance.VisitCoroutine(playerId, _actionDetail);
        instance.StartCoroutine(instance.coroutine);
    }

    public void LeaveCity()
    {
        if (instance != null && instance.coroutine != null)
        {
            instance.StopCoroutine(instance.coroutine);
        }
        if (isVisiting)
        {
            TaskManager<TaskTypes>.Instance.ResetTaskManager();
            GameFSM.Instance.GoToCityScene(null, null);
            isVisiting = false;
        }
    }

    private IEnumerator VisitCoroutine(string playerId, string _actionDetail)
    {
        bool waiting = true;
        string uploadId = null;
        UserInfo userInfo = null;
        GameData gameData = null;
        // Set before any download, so LeaveCity called while loading still returns to the player's
        // city.
        isVisiting = true;
        GFFOnlineManager.Instance.DownloadUserInfo(delegate(UserInfo _userInfo, bool success)
        {
            waiting = false;
            if (success)
            {
                userInfo = _userInfo;
                uploadId = userInfo.gameDataUploadId;
            }
        }, playerId);
        // Polls once per frame until the download callback clears the flag.
        while (waiting)
        {
            yield return new WaitForEndOfFrame();
        }
        // An empty upload id covers both a failed download and a user with no uploaded game data.
        if (string.IsNullOrEmpty(uploadId))
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_PROBLEM_LOADING_DATA"), true);
            yield break;
        }
        waiting = true;
        SaveGameManager.Instance.Download<GameData>(uploadId, typeof(GameData).ToString(), delegate(GameData data, bool loaded)
        {
            waiting = false;
            if (loaded)
            {
                gameData = data;
            }
        });
        while (waiting)
        {
            yield return new WaitForEndOfFrame();
        }
        if (gameData == null)
        {
            yield break;
        }
        // Visiting a city saved by an incompatible version shows an error instead of loading it.
        if (GameFSM.Instance.compatibilityVersion != userInfo.compatibilityVersion)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_COMPATIBILITY_VERSION_VISIT_CITY"), true);
            yield break;
        }
        // Windows are closed and tasks reset before the scene change so nothing from the current
        // city carries over.
        GFFWindow.CloseAll(null);
        TaskManager<TaskTypes>.Instance.ResetTaskManager();
        EventTracker.Instance.VisitOtherCityEvent(_actionDetail);
        GameFSM.Instance.GoToCityScene(gameData, userInfo);
        yield return null;
    }
}
