/*
 * Holds per-device user settings and state: audio and graphics options, login and ban details,
 * timing for the Facebook and rate-app prompts, and a cache of fighter thumbnails. The thumbnail
 * methods all go through GetThumbnailsCache, keyed by fighter id, which adds an empty entry on
 * first lookup, so even read-style queries grow the dictionary. A cached thumbnail counts as
 * current only while its stored hash matches the fighter's current thumbnail hash.
 */
using System;
using System.Collections.Generic;

public class UserLocalData {
	public string idSample;
    public bool music = true;
    public bool fx = true;
    public bool isJailBroken = false;
    public string language = "";
    public bool isDBUserCreated = false;
	
	public UserInfo user = null;
	public List<int> androidNotificationsId = new List<int>();

	//graphic options
	public bool hdTextures = true;
	public bool hdr = true;
	public bool antialiasingCity = false;
	public bool antialiasingCombat = true;
	public bool beautify = true;
	public bool hqShaders = true;
	public bool multipleGladiatorsCity = true;
	public int shadowQuality = 100;
	public int resolutionMultiplier = 100;
	public bool hasChangedGraphicOptions = false;
	public bool localNotifications = true;
	public bool ignoreCloudData = false;
	public string developerOnlineUserName;
	public bool autoLoginFacebook;
	public bool forceMultiplayerTutorial;
	public bool hasBeenAskedAboutNotifications;
	public UpdateInfo updateInfo = new UpdateInfo();
	public BanInfo banInfo;	
	
	public bool facebookLike;
	public DateTime lastTimeFacebookWindowWasShowed = DateTime.MinValue;
	public int timesFacebookLikeHasBeenShowed = 0;
	
	public bool rateThisApp = false;
	public DateTime lastTimeRateWindowWasShowed = DateTime.MinValue;
	public int timesRateWindowHasBeenShowed = 0;
	
	public string currentUpdateNewsWindowId = "";

	/// <summary>
	/// Keyed by fighter id; each entry pairs a slot index with the hash the thumbnail was made
	/// from.
	/// </summary>
	public Dictionary<string, FighterThumbnailCacheData> fighterThumbnailsCache = new Dictionary<string, FighterThumbnailCacheData>();
	
	public void SetUserInfo(UserInfo _userInfo) {
		user = _userInfo;
	}

	public UserInfo GetUserInfo() {
		return user;
	}

	/// <summary>Forgets the multiplayer events the user took part in and their sync dates, so they sync again from the start.</summary>
	public void ResetMultiplayer() {
		if (user != null)
			user.GetMultiplayerEvents().Clear();
	}
    
    /// <summary>
    /// Any non-empty developer user name switches login to custom credentials.
    /// </summary>
    public bool UseCustomCredentialsforLogin() {
        return !string.IsNullOrEmpty(developerOnlineUserName);
    }
    


    
    /// <summary>
    /// Writing a fixed marker in place of the hash makes IsCachedThumbnailOutdated report true
    /// until a new slot is set, as long as no real hash equals that marker.
    /// </summary>
    public void OutdateFighterThumbnail(FighterData _who) {
        FighterThumbnailCacheData entry = GetThumbnailsCache(_who);
        if (entry != null) {
            entry.fighterHash = "OUTDATED";
        }
    }

    
    public bool IsCachedThumbnailOutdated(FighterData _who) {
        bool outdated = true;
        FighterThumbnailCacheData entry = GetThumbnailsCache(_who);
        if (entry != null) {
            outdated = entry.fighterHash != _who.GetCacheThumbnailHash();
        }
        return outdated;
    }

    
    public bool HasThumbnailCacheSlotAssigned(FighterData _who) {
        bool hasThumbSlot = false;
        FighterThumbnailCacheData entry = GetThumbnailsCache(_who);
        if (entry != null) {
            hasThumbSlot = entry.slotIndex >= 0;
        }
        return hasThumbSlot;
    }
    
    public int GetThumbnailCacheSlotIndex(FighterData _who) {
        int slotIndex = -1;
        FighterThumbnailCacheData entry = GetThumbnailsCache(_who);
        if (entry != null) {
            slotIndex = entry.slotIndex;
        }
        return slotIndex;
    }
    
    /// <summary>
    /// Negative indices leave the entry unchanged; otherwise storing the current hash marks the
    /// thumbnail as up to date.
    /// </summary>
    public void SetNewThumbnailCacheSlotIndex(int _index, FighterData _who) {
        if (_index < 0) return;
        FighterThumbnailCacheData entry = GetThumbnailsCache(_who);
        if (entry != null) {
            entry.slotIndex = _index;
            entry.fighterHash = _who.GetCacheThumbnailHash();
        }
    }
    
    /// <summary>
    /// Never returns null, because a missing id gets a fresh entry stored before returning, so
    /// callers' null checks always pass; a null fighter id makes the dictionary throw.
    /// </summary>
    private FighterThumbnailCacheData GetThumbnailsCache(FighterData _fighter) {
        FighterThumbnailCacheData thumbnail = null;
        bool found = fighterThumbnailsCache.TryGetValue(_fighter.id, out thumbnail);
        if (!found) {
            thumbnail = new FighterThumbnailCacheData();
            fighterThumbnailsCache.Add(_fighter.id, thumbnail);
        }
        
        return thumbnail;
    }
}
