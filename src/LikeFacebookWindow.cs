/*
 * Decides when to offer a Facebook like prompt and runs the prompt window. CanShow allows it only
 * when the saved like flag is unset, no tutorial is active, the last match was won, the show count
 * is under the cap and enough server time has passed since the last showing. Open records each
 * showing in the save game, so later CanShow calls see it. Open subscribes to the like button and
 * Close unsubscribes, so the two must be paired. A click marks the like, closes the window and
 * logs a positive interaction; closing without one logs a negative interaction.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class LikeFacebookWindow : GFFWindow
{
    /// <summary>
    /// Caps how many recorded showings CanShow accepts before it refuses.
    /// </summary>
    private static int MAX_TIMES_TO_SHOW = 3;
    /// <summary>
    /// While the show counter is 0 the first-time gap applies, and afterwards the regular gap
    /// applies; developer menu or debug builds use 0.3 days, about 7.2 hours, for both.
    /// </summary>
    private static float DAYS_BETWEEN_OPENS_FIRST_TIME = 1;
    private static float DAYS_BETWEEN_OPENS = 7;
    private static float DAYS_BETWEEN_OPENS_DEVELOPER = 0.3f;
    private static float DAYS_BETWEEN_OPENS_FIRST_TIME_DEVELOPER = 0.3f;
    private static string REWARD_MSG_KEY = "LIKE_FACEBOOK_WINDOW_REWARD_LINE2";

    public Transform content;
    public FacebookLikeButton facebookLikeButton;
    public int hardcoinsReward;
    public Text hardcoinsRewardLabel;
    public Text rewardMsgLabel;
    // Lets the window show whatever the save game says (developer check).
    public bool testing;

    bool isLiked;

    public bool CanShow()
    {
        bool canShow = testing || GameFSM.userSaveGame.facebookLike == false;
        if (!canShow)
            return canShow;

        // This check runs before the testing override, so an active tutorial blocks the window
        // even in testing mode.
        if (Tutorial.Instance != null && Tutorial.Instance.IsSomeTutorialActive())
            return false;

        // A missing last match result counts as not won.
        bool wonLastMatch = MatchsFactory.Instance.LastMatchResult != null && MatchsFactory.Instance.LastMatchResult.IAmTheWinner();
        bool tooMuch = GameFSM.userSaveGame.timesFacebookLikeHasBeenShowed >= MAX_TIMES_TO_SHOW;
        TimeSpan timeSinceLast = TimeManager.Instance.GetServerTime() - GameFSM.userSaveGame.lastTimeFacebookWindowWasShowed;
        float daysBetweenOpens;
        if (GameFSM.userSaveGame.timesFacebookLikeHasBeenShowed == 0)
        {
            if (DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild)
            {
                daysBetweenOpens = DAYS_BETWEEN_OPENS_FIRST_TIME_DEVELOPER;
            }
            else
            {
                daysBetweenOpens = DAYS_BETWEEN_OPENS_FIRST_TIME;
            }
        }
        else if (DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild)
        {
            daysBetweenOpens = DAYS_BETWEEN_OPENS_DEVELOPER;
        }
        else
        {
            daysBetweenOpens = DAYS_BETWEEN_OPENS;
        }
        // Example: in a release build after one showing, 6.5 days since the last showing gives
        // false, and 7 or more days gives true.
        bool canShowTime = (timeSinceLast.TotalDays >= daysBetweenOpens);
        if (testing)
        {
            canShow = true;
        }
        else if (wonLastMatch && !tooMuch)
        {
            canShow = canShowTime;
        }
        else
        {
            canShow = false;
        }

        return canShow;
    }

    public override void Open()
    {
        base.Open();

        // From() makes the content start at local position (0, -1000, 0) and slide back to its
        // placed position over 0.8 seconds.
        content.DOLocalMove(Vector3.down * 1000, 0.8f).From();

        facebookLikeButton.SetHardcoinsReward(hardcoinsReward);

        // Counting the showing here is what makes the cap and the time gap in CanShow take effect.
        GameFSM.userSaveGame.timesFacebookLikeHasBeenShowed++;
        GameFSM.userSaveGame.lastTimeFacebookWindowWasShowed = TimeManager.Instance.GetServerTime();

        hardcoinsRewardLabel.text = string.Format("+{0}", facebookLikeButton.GetHardcoinsReward());
        rewardMsgLabel.text = RebornLocalization.Get(REWARD_MSG_KEY, hardcoinsReward.ToString());
        rewardMsgLabel.ArabicFix();

        facebookLikeButton.facebookLikeRebornButton.OnClickEvent += FacebookLikeButton_facebookLikeRebornButton_OnClickEvent;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        facebookLikeButton.facebookLikeRebornButton.OnClickEvent -= FacebookLikeButton_facebookLikeRebornButton_OnClickEvent;

        // The click handler sets isLiked before calling Close, so only closing without a like logs
        // the negative result.
        if (isLiked == false)
        {
            EventTracker.Instance.UIInteraction("Button", "Like_Facebook", "False");
        }
    }

    void FacebookLikeButton_facebookLikeRebornButton_OnClickEvent(GameObject _source)
    {
        isLiked = true;
        Close();

        EventTracker.Instance.UIInteraction("Button", "Like_Facebook", "True");
    }
}
