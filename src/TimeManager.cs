/*
 * Keeps a server-aligned clock that survives scene loads. At initialization it records a server
 * time and an UnbiasedTime reading taken together. Later calls add the unbiased time elapsed since
 * then to that server time. When online, the offset between the two is saved to PlayerPrefs, so an
 * offline start can rebuild an estimated server time from the current reading. Until it is
 * initialized it falls back to the device reading, and development builds add a configurable
 * offset.
 */
using UnityEngine;
using System;
using GameSparks.Api.Requests;
using DRAVOLIN;

[RequireComponent(typeof(UnbiasedTime))]
public partial class TimeManager : MonoBehaviour
{
	#region Singleton and Core
	private static TimeManager instance = null;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and after it
	/// is destroyed.
	/// </summary>
	public static TimeManager Instance { get { return instance; } }

    private const string TIME_FORMAT = "u";

    private UnbiasedTime unbiasedTime;
    private DateTime initialUnbiasedDeviceTime;
    private DateTime initialServerTime;
    private bool isDevelopment;
    /// <summary>Development builds only: seconds added to the server time, to try the game at another time.</summary>
    public float devOffsetInSeconds;

    private bool m_IsInitialized = false;
    public bool IsInitialized { get { return m_IsInitialized; } private set { m_IsInitialized = value; } }
    
	private void Awake()
	{
        instance = this;
        unbiasedTime = GetComponent<UnbiasedTime>();
        initialUnbiasedDeviceTime = GetUTCNow();
        DontDestroyOnLoad(gameObject);
        isDevelopment = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
	}
	
	private void OnDestroy()
	{
        instance = null;
	}
    #endregion

    //Time Configuration
    //GameSparks server time from Connect
    //Unbiased GetUTCNow time from Connect

    /// <summary>
    /// Note: The device time is not reliable!
    /// </summary>
    public void Initialize()
    {
        isDevelopment = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
        if (GameFSM.liveData.serverTimeSet)
        {
            //Online
            IsInitialized = true;
            initialServerTime = GameFSM.liveData.authenticateUTC;
            initialUnbiasedDeviceTime = GetUTCNow();
            // The offset is positive when the server is ahead: a server time of 12:00:00 and a
            // device time of 11:58:00 give +00:02:00.
            TimeSpan t_timeOffset = initialServerTime - initialUnbiasedDeviceTime;
            // TimeSpan's default string form is the form that TryParse reads back in the offline
            // branch.
            string t_offsetValue = t_timeOffset.ToString();
            string t_log = string.Format("<color=green>[TimeManager]: Online Init, Server Time: {0}, Plugin Time: {1}, Offset: {2}</color>", initialServerTime.ToString(TIME_FORMAT), initialUnbiasedDeviceTime.ToString(TIME_FORMAT), t_timeOffset.ToString());
            //Save last updated time offset for Offline Mode
            PlayerPrefs.SetString("TIME_OFFSET_SERVER", t_offsetValue);
            PlayerPrefs.Save();
        }
        else
        {
            //Offline
            string t_savedTime = PlayerPrefs.GetString("TIME_OFFSET_SERVER", null);
            // With no saved offset, or one that fails to parse, the manager stays uninitialized
            // and GetServerTime returns device time.
            if (!string.IsNullOrEmpty(t_savedTime))
            {
                TimeSpan t_timeOffset;
                if (TimeSpan.TryParse(t_savedTime, out t_timeOffset))
                {
                    initialUnbiasedDeviceTime = GetUTCNow();
                    initialServerTime = initialUnbiasedDeviceTime + t_timeOffset;
                    IsInitialized = true;
                    string t_log = string.Format("<color=green>[TimeManager]: Offline Init, Server Time (Estimated): {0}, Plugin Time: {1}, Offset: {2}</color>", initialServerTime.ToString(TIME_FORMAT), initialUnbiasedDeviceTime.ToString(TIME_FORMAT), t_timeOffset.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Returns current server time calculated from last sync + unbiased delta time
    /// </summary>
    public DateTime GetServerTime()
    {
        DateTime t_time = DateTime.MinValue;
        if (IsInitialized)
        {
            TimeSpan t_deltaTime = GetUTCNow() - initialUnbiasedDeviceTime;
            // Continuing the example, 30 seconds of unbiased time after init give 12:00:30.
            t_time = initialServerTime.AddSeconds(t_deltaTime.TotalSeconds);
        }
        else
        {
            t_time = GetUTCNow();
        }
        // The dev offset is added in both branches, so it also shifts the uninitialized fallback.
        if (isDevelopment)
            t_time = t_time.AddSeconds(devOffsetInSeconds);
        return t_time;
    }

    /// <summary>
    /// Returns UtcNow + GetUnbiasedTimeManager ticks delta if supported
    /// </summary>
    public DateTime GetUTCNow()
    {
        DateTime time = DateTime.MinValue;
        time = GetUnbiasedTime().UtcNow();
        return time;
    }

    /// <summary>
    /// Returns the cached UnbiasedTime component
    /// </summary>
    private UnbiasedTime GetUnbiasedTime()
    {
        // Fetches the component again when the cached reference is null.
        if (unbiasedTime == null)
            unbiasedTime = GetComponent<UnbiasedTime>();

        return unbiasedTime;
    }
}
