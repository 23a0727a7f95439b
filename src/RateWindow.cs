/*
 * Decides when to ask the player to rate the game, and runs the prompt. CanShow blocks the prompt
 * once the game is rated or while a tutorial runs; otherwise it needs a won last match, fewer than
 * three showings and enough days since the last showing, measured in server time. Open records
 * each showing and subscribes the two buttons, and Close unsubscribes them, so Open and Close must
 * stay paired.
 */
using UnityEngine;
using System;
using DG.Tweening;

public partial class RateWindow : GFFWindow
{
    /// <summary>
    /// Waits are in days: 2 before the first showing, and 8 between later ones, or 0.3 (about 7.2
    /// hours) in developer or debug builds.
    /// </summary>
    static RateWindow()
    {
        DAYS_BETWEEN_OPENS_FIRST_TIME = 2;
        DAYS_BETWEEN_OPENS = 8;
        DAYS_BETWEEN_OPENS_DEVELOPER = 0.3f;
        STORE_URL = "https://play.google.com/store/apps/details?id=com.elmenex.gladiatorheroes";
        MAX_TIMES_TO_SHOW = 3;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public RateWindow()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool CanShow()
    {
        bool showApppropiate = true;
        bool gameCompleted = GameFSM.userSaveGame.rateThisApp;
		if (!testing)
		{
            showApppropiate = !gameCompleted;
        }

        if (showApppropiate)
        {
            #region check if a tutorial is running
            if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
            {
                return false;
            }
            #endregion

            bool won = MatchsFactory.Instance.LastMatchResult != null && MatchsFactory.Instance.LastMatchResult.IAmTheWinner();
            bool neverAgain = GameFSM.userSaveGame.timesRateWindowHasBeenShowed >= MAX_TIMES_TO_SHOW;

            bool firstTime = GameFSM.userSaveGame.timesRateWindowHasBeenShowed == 0;

            TimeSpan elapsed = TimeManager.Instance.GetServerTime() - GameFSM.userSaveGame.lastTimeRateWindowWasShowed;

            bool checkTime = false;

            float daysTowait = float.MaxValue;
            if (firstTime)
            {
                if (DeveloperMenu.DeveloperMenuEnabled)
                    daysTowait = DAYS_BETWEEN_OPENS_FIRST_TIME_DEVELOPER;
                else if (Debug.isDebugBuild)
                    daysTowait = DAYS_BETWEEN_OPENS_FIRST_TIME_DEVELOPER;
                else
                    daysTowait = DAYS_BETWEEN_OPENS_FIRST_TIME;
            }
            else
            {
                if (DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild)
                    daysTowait = DAYS_BETWEEN_OPENS_DEVELOPER;
                else
                    daysTowait = DAYS_BETWEEN_OPENS;
            }

            // Strictly greater: with 8 days to wait, 8.5 days elapsed passes, but exactly 8.0 does
            // not.
            checkTime = elapsed.TotalDays > daysTowait;

            // testing skips the win, cap and time checks, but not the tutorial check above.
            return testing || (won && !neverAgain && checkTime);
        }

        // Reached only when the game is already rated outside testing, so this is false.
        return showApppropiate;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void Open()
    {
        base.Open();

        // Counted on open, not on the answer, so dismissing still uses one of the three showings
        // and restarts the wait.
        GameFSM.userSaveGame.timesRateWindowHasBeenShowed += 1;
        GameFSM.userSaveGame.lastTimeRateWindowWasShowed = TimeManager.Instance.GetServerTime();

        rateBtn.OnClickEvent += OnRateclickedHandler;
        noBtn.OnClickEvent += OnNoclickedHandler;

        content.DOLocalMove(Vector3.down * 1000f, 0.8f, false).From();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        // Matches the subscriptions in Open, so a reopened window does not run each handler twice.
        rateBtn.OnClickEvent -= OnRateclickedHandler;
        noBtn.OnClickEvent -= OnNoclickedHandler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnRateclickedHandler(GameObject _source)
    {
        Application.OpenURL(STORE_URL);

        // ! Orden importante
        GameFSM.userSaveGame.rateThisApp = true;
        // Saving right after setting the flag stores it, so CanShow blocks the prompt in later
        // sessions.
        SaveGameManager.Instance.SaveGame();
        Close(true);
        EventTracker.Instance.UIInteraction("Button", "RateThisApp", "SI");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnNoclickedHandler(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("Button", "RateThisApp", "NO");
        Close(true);
    }
}
