using System;
using UnityEngine;
using UnityEngine.UI;

public partial class SaveGameSocialConflictWindow : YesNoWindow{
    public Text localDate;
    public Text onlineDate;
    public Text localDevice;
    public Text onlineDevice;
    public Text localCityLevel;
    public Text onlineCityLevel;
    public YesNoWindow overwriteOnlineWithLocalConfirmation;

    /// <summary>
    /// Same layout as the cloud conflict dialog, but the choice sides are reversed.
    /// </summary>
    public void Open(Action<bool> _callback, UserInfo _onlineUserInfo)
    {
        Open(_callback, "ONLINE_SOCIAL_DATA_TITLE", "ONLINE_SOCIAL_DATA_BODY", true);

        string localDatetmp = "";

        // A write time equal to DateTime.MinValue means the local save was never written, so
        // server time is shown instead.
        if (GameFSM.userSaveGame.user.GetLastTimeWriteLocalUtc() == DateTime.MinValue.ToUniversalTime())
        {
            localDatetmp = TimeManager.Instance.GetServerTime().ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
        }
        else
        {
            localDatetmp = GameFSM.userSaveGame.user.GetLastTimeWriteLocalUtc().ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
        }

        localDate.text = localDatetmp;
        onlineDate.text = _onlineUserInfo.GetLastTimeWriteLocalUtc().ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);

        string localName = GameFSM.userSaveGame.user.GetDeviceName();
        localDevice.text = localName;
        onlineDevice.text = _onlineUserInfo.GetDeviceName();
        localCityLevel.text = (GameFSM.userSaveGame.GetUserInfo().GetLevel() + 1).ToString();      // Display level + 1 already as the game does that structurally, all levels displayed to the user
        onlineCityLevel.text = (_onlineUserInfo.GetLevel() + 1).ToString();
    }

    /// <summary>
    /// Here yes means continue with the social data, which replaces what is here, so it is the
    /// answer that needs the extra confirmation; No goes straight back with false.
    /// </summary>
    protected override void BuyCallbackWrapper(bool _yes)
    {
        if (_yes)
        {
            overwriteOnlineWithLocalConfirmation.Open((_ok) =>
            {
                if (_ok)
                {
                    // Declining the confirmation leaves the callback uncalled, so the caller's
                    // flow simply stops.
                    base.BuyCallbackWrapper(true);       // Go back "up" the chain, and let them continue on with their actions, ie: Favoriting heroes goes back to HeroesWindow.OnComplete() and continues the UI with setting a hero as favorited
                }
            }, "CONTINUE_WITH_SOCIAL_TITLE", "CONTINUE_WITH_SOCIAL_MSG", true);
        }
        else
        {
            base.BuyCallbackWrapper(false);
        }
    }
}
