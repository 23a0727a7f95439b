/*
 * Serves as a static access point to one scene-wide clan UI component: its static getters read
 * sprite arrays and panels from the single registered instance, and return zero or null while none
 * exists. Awake registers the first instance and subscribes CheckConnection to online and scene
 * events, and OnDestroy undoes both, so the static availability flag is recomputed whenever the
 * connection, authentication or scene changes. GetMyClanAndRefresh fetches the player's clan,
 * stores it in Clan.Current and pushes it to the clan panel and popup. Update refreshes the panel
 * when a clan appears by any other route.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIClan : MonoBehaviour
{
    public static int IconCount
    {
        get { return (instance != null ? instance.bannerIcons.Length : 0);}
    }
    
    public static int PatternCount
    {
        get { return (instance != null ? instance.bannerPatterns.Length : 0);}
    }

    public static int FrameCount
    {
        get { return (instance != null ? instance.bannerFrames.Length : 0);}
    }
    public static int ShapeCount
    {
        get { return (instance != null ? instance.bannerShapeCount : 0);}
    }
    
    public static bool IsAvailable
    {
        get { return isAvailable;}
    }

    /// <summary>
    /// Starts with no cached default banner, so the first GetDefaultBanner call picks one and later
    /// calls reuse it.
    /// </summary>
    static UIClan()
    {
        bannerIndex = -1;
    }
    
    public static Sprite GetBannerIcon(int index)
    {
        if (instance != null)
        {
            // Out-of-range indices fall back to the first sprite rather than failing; with five
            // icons, index 7 or -1 both give icon 0.
            if (index >= instance.bannerIcons.Length || index < 0)
            {
                return instance.bannerIcons[0];
            }
            else
            {
                return instance.bannerIcons[index];
            }
        }
        else
        {
            return null;
        }
    }
    
    public static Sprite GetBannerPattern(int index)
    {
        if (instance != null)
        {
            if (index >= instance.bannerPatterns.Length || index < 0)
            {
                return instance.bannerPatterns[0];
            }
            else
            {
                return instance.bannerPatterns[index];
            }
        }
        else
        {
            return null;
        }
    }
    
    public static Sprite GetBannerFrame(int index)
    {
        if (instance != null)
        {
            if (index >= instance.bannerFrames.Length || index < 0)
            {
                return instance.bannerFrames[0];
            }
            else
            {
                return instance.bannerFrames[index];
            }
        }
        else
        {
            return null;
        }
    }

    public static Sprite GetRoleIcon(ClanRole role)
    {
        if (instance != null)
        {
            int index = (int)role;

            // Unlike the banner getters, a role with no matching sprite gives null instead of the
            // first entry.
            if (index < 0 || index >= instance.roleIcons.Length)
            {
                return null;
            }
            else
            {
                return instance.roleIcons[index];
            }
        }
        else
        {
            return null;
        }    
    }
    
    public static void GetMyClanAndRefresh()
    {
        // The flag drops repeated calls while a request is still pending.
        if (!refreshIsRunning)
        {
            refreshIsRunning = true;
            GFFOnlineManager.Instance.GetMyClan((clan, success) =>
            {
                // Cleared before the success check so that a failed request still lets the next
                // call retry; on failure Clan.Current keeps its old value.
                refreshIsRunning = false;
                if (success)
                {
                    Clan.Current = clan;
                    if (instance != null)
                    {
                        instance.hasClan = Clan.HasClan;
                        if (Clan.HasClan)
                        {
                            instance.myClanPanel.RefreshContent(Clan.Current);
                        }
                        instance.clanPopup.RefreshContent(Clan.Current);
                    }
                }
            });            
        }
    }
    
    public static string GetDefaultBanner()
    {
        if (instance.debugBannerIndex < 0)
        {
            if (bannerIndex < 0)
            {
                // With integer arguments Random.Range excludes the upper bound, so with three
                // default banners this picks index 0 or 1.
                bannerIndex = Random.Range(0, instance.defaultBanners.Length - 1); //First two banners with - 1
            }
            return instance.defaultBanners[bannerIndex];
        }

        // A debug index past the end is clamped to the last banner and written back to the field.
        if (instance.debugBannerIndex > instance.defaultBanners.Length - 1)
        {
            instance.debugBannerIndex = instance.defaultBanners.Length - 1;
        }
        return instance.defaultBanners[instance.debugBannerIndex];
    }

    public static void OpenClanPopup()
    {
        if (instance != null)
        {
            instance.clanPopup.Open();
        }
    }
    
    private void Awake()
    {
        // Only the first instance is registered, but every instance subscribes below; OnDestroy
        // clears the static reference only for the registered one.
        if (instance == null)
        {
            instance = this;
        }
        
        GameFSM.OnOnlineInitialized += CheckConnection;
        GFFOnlineManager.OnInternetConnectionLost += CheckConnection;
        GFFOnlineManager.OnAuthenticated += GFFOnlineManager_OnAuthenticated;
        GFFOnlineManager.OnAvailable += GFFOnlineManager_OnAvailable;
        GameFSM.SceneInitialized += GameFSM_SceneInitialized;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        
        GameFSM.SceneInitialized -= GameFSM_SceneInitialized;
        GameFSM.OnOnlineInitialized -= CheckConnection;
        GFFOnlineManager.OnInternetConnectionLost -= CheckConnection;
        GFFOnlineManager.OnAuthenticated -= GFFOnlineManager_OnAuthenticated;
        GFFOnlineManager.OnAvailable -= GFFOnlineManager_OnAvailable;
    }
    
    private void Update()
    {
        // Compares against the previous frame so the panel refreshes once when a clan appears, for
        // example when Clan.Current is set outside GetMyClanAndRefresh.
        if (!hasClan && Clan.HasClan)
        {
            myClanPanel.RefreshContent(Clan.Current);
        }

        hasClan = Clan.Current != null;
    }
    
    private void GameFSM_SceneInitialized(UserInfo _userInfo)
    {
        CheckConnection();
    }

    private void GFFOnlineManager_OnAuthenticated(string _userId)
    {
        CheckConnection();
    }

    private void GFFOnlineManager_OnAvailable(bool _available)
    {
        CheckConnection();
    }

    private void CheckConnection()
    {
        //If we are offline then nothing should work
        if (GFFOnlineManager.Instance != null)
        {
            // Availability mirrors the online manager's readiness each time one of the subscribed
            // events fires.
            isAvailable = GFFOnlineManager.Instance.IsReady();
        }
        else
        {
            isAvailable = false;
        }
    }
}
