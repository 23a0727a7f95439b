/*
 * Fills one leaderboard row from GameSparks leaderboard data and lets a tap on it open an options
 * tooltip for that row's user. SetInfoToInitialize reads score, division and level, colors the
 * row, and passes the values to the Initialize overloads that set the texts and images. For social
 * lists, a coroutine downloads the user's Facebook picture in the background. The picture's
 * texture is kept so OnDestroy can unload it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary> This is attached to GFFLeaderBoardRanking.prefab.  Used to complete each row in Gamelist</summary>
public partial class GFFRankingRow : MonoBehaviour
{
    #region EVENT TRIGGERS
    /// <summary> OnEnable </summary>
    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a re-enabled row holds one
        // handler, not two.
        rowBtn.OnClickEvent += OnRowTouch;
    }

    /// <summary> OnDisable </summary>
    public void OnDisable()
    {
        rowBtn.OnClickEvent -= OnRowTouch;
    }

    public void OnDestroy()
    {

        // The sprite is cleared first because it was built on the texture unloaded next.
        profileFacebookPic.sprite = null;
        Resources.UnloadAsset(facebookPicture);
    }

    /// <summary> OnTouch Event for each row.  Gets the UserID</summary>
    private void OnRowTouch(GameObject _target)
    {
        optionsTooltip.Initialize(userID, transform.position);
    }
    #endregion

    public void SetInfoToInitialize(GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData _data, GameSparks.Api.Responses.LeaderboardDataResponse _completeResponse, bool _social, bool _noFriends, bool _isActivePlayer, Sprite _scoreImage)
    {
        int score = 0;
        int division = 0;
        int level = 0;
        userID = _data.UserId;

        if (_completeResponse.ScriptData != null)
        {

            // Extra data is keyed by user id; without an entry for this user, score, division and
            // level stay 0.
            GameSparks.Core.GSData allDict = _completeResponse.ScriptData.GetGSData("extraData");

            GameSparks.Core.GSData friendDict = allDict.GetGSData(_data.UserId);

            if (friendDict != null)
            {
                // friends

                long? averageScore = _data.GetNumberValue("SCORE1");
                // A missing SCORE1 value shows as 0.
                score = (int)(!averageScore.HasValue ? 0 : averageScore.Value);
                int? _division = friendDict.GetInt("division");
                division = (!_division.HasValue ? 0 : _division.Value);
                int? _city = friendDict.GetInt("level");
                level = (!_city.HasValue ? 0 : _city.Value);
            }
        }

        // Social rows fetch the picture asynchronously; other rows hide all three profile images.
        if (_social)
        {
            StartCoroutine(getFBPicture(_data));
        }
        else
        {
            profileFacebookPic.enabled = false;
            profileFacebookBorder.enabled = false;
            profileImage.enabled = false;
        }

        long? rank = _data.Rank;

        // A missing rank becomes 0, which ColorRow treats as even.
        int iRank = (int)(!rank.HasValue ? 0 : rank.Value);

        ColorRow(_isActivePlayer, iRank);

        // si no hay amigos y esta en la lista del ranking social 
        if (_social && _noFriends)
        {
            // With no friends in the social list, the local user's own info is shown at rank 1.
            Initialize(GameFSM.userSaveGame.GetUserInfo(), _scoreImage);
            return;
        }

        if (_data == null)
        {
            return;
        }

        Initialize(_data.UserName, score, division, iRank, level, _scoreImage);
    }

    public void Initialize(UserInfo _user, Sprite _scoreImage)
    {

        Initialize(_user.Username, _user.GetFame(false), _user.GetDivision(false), 1, _user.GetLevel(false), _scoreImage);
    }

    public void Initialize(string _userName, int _fame, int _division, int _rank, int _cityLevel, Sprite _scoreImage)
    {
        playerNameTxt.text = _userName;
        playerNameTxt.ArabicFix();
        scoreImage.sprite = _scoreImage;
        // Rank 3 displays as "3.".
        rankPosTxt.text = _rank.ToString() + ".";
        divisionImage.Initialize(league, _division);
        // The shown level is one more than the stored value, so 0 displays as "1".
        lvlTxt.text = (_cityLevel + 1).ToString();
        fameTxt.text = _fame.ToString();
    }

    /// <summary> Even rows have a different color than odd rows.</summary>
    public void ColorRow(bool _isActivePlayer, int _rank)
    {

        // The active-player color overrides the even/odd coloring.
        if (_isActivePlayer)
        {
            GetComponent<Image>().color = colorActiveUser;
        }
        else {
            
            // Rank 4 gives 2.0, which equals its integer part, so it uses colorPar; rank 5 gives
            // 2.5, so it uses colorImpar.
            float rankDivider = ((float)_rank) / 2;
            // is a even rank
            if (rankDivider == (int)rankDivider)
            {
                GetComponent<Image>().color = colorPar;
            }
            else
            {
                GetComponent<Image>().color = colorImpar;
            }
        }
    }
    #region FACEBOOK

    /// <summary> Retrieves the profile picture from facebook </summary>
    public IEnumerator getFBPicture(GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData _data)
    {		
        string id = _data.ExternalIds.GetString("FB");
        WWW www = new WWW(string.Format("http://graph.facebook.com/{0}/picture?type=square", id));
        // Execution resumes here only once the download has finished.
        yield return www;
        // LoadImageIntoTexture resizes the texture to the downloaded image, so the 25x25 size is
        // only a starting value and the rect uses the final size.
        facebookPicture = new Texture2D(25, 25);
        www.LoadImageIntoTexture(facebookPicture);
        Rect rect = new Rect(0f, 0f, facebookPicture.width, facebookPicture.height);
        // The pivot is centered, at 100 pixels per unit.
        profileFacebookPic.sprite = Sprite.Create(facebookPicture, rect, new Vector2(0.5f, 0.5f), 100f);
        profileFacebookPic.enabled = true;
        profileFacebookBorder.enabled = true;
    }
    #endregion

}
