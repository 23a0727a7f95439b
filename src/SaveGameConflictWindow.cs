/*
 * Shows a yes/no prompt that sets the local save beside a newer online save, with each one's last
 * write time, device name and level. Choosing yes passes true straight to the base handler.
 * Choosing no opens a second confirmation window, and false is passed on only if that window is
 * also confirmed; declining it passes nothing on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class SaveGameConflictWindow : YesNoWindow{
    public Text localDate;
    public Text onlineDate;
    public Text localDevice;
    public Text onlineDevice;
    public Text localCityLevel;
    public Text onlineCityLevel;
    public YesNoWindow overwriteOnlineWithLocalConfirmation;

    public void Open(Action<bool> _callback, UserInfo _onlineUserInfo)
    {
        Open(_callback, "ONLINE_NEWER_CLOUD_DATA_TITLE", "ONLINE_NEWER_CLOUD_DATA_BODY", true);

        string localDatetmp = "";

        // A local save that has never been written has no write time of its own, so the current
        // server time is shown in its place.
        if (!GameFSM.userSaveGame.user.GetHasEverBeenSaved())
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
        // Both levels are shown plus one, so a stored level of 4 appears as "5".
        localCityLevel.text = (GameFSM.userSaveGame.GetUserInfo().GetLevel() + 1).ToString();
        onlineCityLevel.text = (_onlineUserInfo.GetLevel() + 1).ToString();

    }

    protected override void BuyCallbackWrapper(bool _yes)
    {
        if (_yes)
        {
            base.BuyCallbackWrapper(true);
        }
        else
        {
            // Answering no means overwriting the online data with the local save, so it needs a
            // second confirmation. If that confirmation is declined, the base handler is never
            // called from this window.
            overwriteOnlineWithLocalConfirmation.Open((_ok) =>
            {
                if (_ok)
                {
                    base.BuyCallbackWrapper(false);
                }
            }, "OVERWRITE_ONLINE_WITH_LOCAL_TITLE", "OVERWRITE_ONLINE_WITH_LOCAL_MSG", true);
        }
    }
}
