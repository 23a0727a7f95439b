using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Interface used to get the player ban data out of online manager
/// </summary>
public partial class UsersMaintenanceBanMenu : MonoBehaviour
{
    /// <summary>
    /// Set Awake method
    /// </summary>        
    private void Awake()
    {
        // Clear all the BanType values before add our values
        banType.ClearOptions();

        // Add unban and get user's ban info button listeners
        //< Add button actions
        unbanButton.onClick.AddListener(() =>
            {
                UnbanButtonListener();
            });
        getBanInfoButton.onClick.AddListener(() =>
        {
            GetBanInfoButtonListener();
        });
        // playerIDs is only refreshed when editing ends, so the buttons act on the last committed
        // text.
        playerIDField.onEndEdit.AddListener((arg0) =>
            {
                UpdateInputUserIDs(arg0);
            });

        // Get all values for the enum BanType and add the string values to banTypesStringList
        List<BanType> banTypesEnumList = Enum.GetValues(typeof(BanType)).Cast<BanType>().ToList();
        // The strings are added in enum declaration order, which keeps each dropdown index equal
        // to its list index.
        foreach (BanType _banType in banTypesEnumList)
        {
            banTypesStringList.Add(_banType.ToString());
        }

        // Add the BanType for ban button listener after add the respective values
        banType.AddOptions(banTypesStringList);

        // Clear the BanReasons values before add our values
        banReason.ClearOptions();

        // Get all values for the BanReason enum and add the string values of them to banReasonsStringList
        List<BanReason> banReasonsEnumList = Enum.GetValues(typeof(BanReason)).Cast<BanReason>().ToList();
        foreach (BanReason _banReason in banReasonsEnumList)
        {
            banReasonsStringList.Add(_banReason.ToString());
        }

        // Add the BanReason for ban button listener after add the respective values
        banReason.AddOptions(banReasonsStringList);

        // Add ban button listener after add the respective values
        banButton.onClick.AddListener(() =>
            {
                BanButtonListener();
            });
    }

    /// <summary>
    /// Connects the GameSparks service as admin.
    /// </summary>
    /// <param name="_completed">Callback invoked when the admin connection succeeds.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected void ConnectAsAdmin(Action _completed)
    {
        // OnlineActivated is set before Init so the manager will actually connect.
        GFFOnlineManager.Instance.OnlineActivated = true;
        GFFOnlineManager.Instance.Init((_success) =>
        {
            // On a failed Init or authentication the callback is never called, so the caller gets
            // no notice of the failure.
            if (_success)
            {
                GFFOnlineManager.Instance.AuthenticateAsAdmin(GFFOnlineManager.Instance.UniqueIdentifier, GFFOnlineManager.Instance.UniquePwd, (_authDeviceResponse) =>
                {
                    //Callback when GFFOnlineManager.AuthenticateAsAdmin finishes
                    if (_authDeviceResponse.HasErrors == false)
                    {
                        if (_completed != null)
                        {
                            _completed();
                        }
                    }
                });
            }
        });
    }

    /////////////////////////////////// BUTTONS LISTENERS FUNCTIONS START ///////////////////////////////////

    /// <summary>
    /// Ban button listener, executed when the ban button is pressed
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void BanButtonListener()
    {
        // Check if minutes was set. If not stop.
        int _minutes;
        if (string.IsNullOrEmpty(banMinutes.text) || !int.TryParse(banMinutes.text, out _minutes))
        {
            // A non-numeric or fractional value also stops here, before int.Parse in
            // DoBanOperations.
            return;
        }

        // Stop if no user ID was specified
        if (string.IsNullOrEmpty(playerIDs))
        {
            return;
        }

        // It was OK, so send the ban
        DoBanOperations(true);
    }

    /// <summary>
    /// Unban button listener, executed when the unban button is pressed
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UnbanButtonListener()
    {
        // Stop if no user ID was specified
        if (string.IsNullOrEmpty(playerIDs))
        {
            return;
        }

        // It was OK, so send the unban
        DoBanOperations(false);
    }

    /// <summary>
    /// Performs the ban or unban operation depending the parameter.
    /// </summary>
    /// <param name="_ban">Indicates if the operation should be a ban operation (true) or unban one (false).</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void DoBanOperations(bool _ban)
    {
        // Get the list of users IDs
        string[] _usersIDs = playerIDs.Split('\n');
        // Split on '\n' only, so a "\r" left by Windows line endings or a blank line stays in the
        // ID and is sent as its own entry; whitelist matching is exact, so such an ID will not
        // match.
        List<string> _userIDsList = _usersIDs.ToList();

        // If banning, then remove from the IDs list the users that are present in the white list (i.e. can't be banned)
        if (_ban)
        {
            // We need to filter the user IDs, removing the IDs that are in whitelist
            CleanPlayerUsingWhiteList(ref _userIDsList);
        }

        // Call the operation for each user ID in the container list
        foreach (string _someID in _userIDsList)
        {
            // Each ID gets its own request and the responses are ignored, so one failed ID does
            // not stop the others and no result is shown.
            if (_ban)
            {
                // banReason.value and banType.value index the string lists filled in Awake, so the
                // dropdown options must stay in the same order as those lists. The minutes text was
                // checked as a whole number in BanButtonListener before reaching here.
                GFFOnlineManager.Instance.BanUser(_someID, banReasonsStringList[banReason.value], banTypesStringList[banType.value], int.Parse(banMinutes.text), (_response) =>
                {
                    // For the moment nothing to do here                
                });
            }
            else
            {
                GFFOnlineManager.Instance.UnbanUser(_someID, (_response) =>
                {
                    // For the moment nothing to do here                
                });
            }
        }
    }

    /// <summary>
    /// Cleans a list of users container by removing the IDs that are in white list, i.e. special users that are not able to be banned.
    /// </summary>
    /// <param name="_idList">ID list to be filtered.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CleanPlayerUsingWhiteList(ref List<string> _idList)
    {
        // Only exact, case-sensitive string matches are filtered; each whitelist entry is checked
        // once.
        string[] whiteList2 = whiteList; //< Local copy of the white list used during the loop
        for (int _i = 0; _i < whiteList2.Length; _i++)
        {
            string _someWhiteListID = whiteList2[_i];
            // List.Remove drops only the first match, so an ID entered twice still has one copy
            // banned after filtering.
            if (_idList.Contains(_someWhiteListID))
            {
                _idList.Remove(_someWhiteListID);
            }
        }
    }

    /// <summary>
    /// Get user's ban info button listener, executed when the get's ban info button is pressed
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void GetBanInfoButtonListener()
    {
        // We need a user ID from this point
        if (string.IsNullOrEmpty(playerIDs))
        {
            return;
        }

        // First connect (step 1)
        ConnectAsAdmin(() =>
        {
            // We are connected (or already is connected), let's get the ban info (step 2)
            GFFOnlineManager.Instance.GetUserBanInfo(playerIDs, (_banInfo) =>
            {
                // Update fields if info was retrieved
                if (_banInfo != null)
                {
                    if (_banInfo.banned)
                    {
                        // Update reason (dropdown option)
                        int _reasonIndexToSelect = banReasonsStringList.FindIndex(x => x.Equals(_banInfo.banReason.ToString()));
                        if (_reasonIndexToSelect != -1)
                        {
                            banReason.value = _reasonIndexToSelect;
                        }

                        // Update type (dropdown option)
                        int _typeIndexToSelect = banTypesStringList.FindIndex(x => x.Equals(_banInfo.banType.ToString()));
                        if (_typeIndexToSelect != -1)
                        {
                            banType.value = _typeIndexToSelect;
                        }

                        // Update the time remaining the ban info, in whole minutes; a ban with no end
                        // reports more minutes than an int holds and shows 0, which BanUser takes as permanent
                        double _remainingMinutes = Math.Ceiling(_banInfo.remainingTime.TotalMinutes);
                        banMinutes.text = (_remainingMinutes > int.MaxValue ? 0 : (int)_remainingMinutes).ToString();
                    }
                }

                // Finished so disconnect
                GFFOnlineManager.Instance.Disconnect();
            });
        });
    }

    /// <summary>
    /// Updates the string that has all users IDs that we want to ban/unban
    /// </summary>
    /// <param name="_text">User IDs input text.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateInputUserIDs(string _text)
    {
        playerIDs = _text;
    }

    /////////////////////////////////// BUTTONS LISTENERS FUNCTIONS END ///////////////////////////////////
}
