/*
 * Stores in PlayerPrefs how the app last stopped and reports it on the next launch: a stored 0
 * means running, 1 paused, 2 quit. Init reads the previous value, passes it to EventTracker, and
 * then marks the new session as running.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class CrashControl : MonoBehaviour
{
    private static CrashControl _instance;
    private bool initCrashControl;

    public static CrashControl Instance => _instance;

    public bool lastGameCrashed { get;  protected set;}

    public bool lastGameKilled { get;  protected set;}

    public bool lastGameKilledOrQuit => lastGameKilled || lastGameClosedWithApplicationQuit;

    public bool lastGameClosedWithApplicationQuit { get; protected set;}

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Init()
    {
        string source;
        // A value still at 0 means the app ended without a pause or quit callback, so it is
        // reported as a crash; unknown values are reported the same way.
        if (PlayerPrefs.HasKey("GameKilled"))
        {
            int savedPrefs = PlayerPrefs.GetInt("GameKilled");
            lastGameCrashed = savedPrefs == 0;
            lastGameKilled = savedPrefs == 1;
            lastGameClosedWithApplicationQuit = savedPrefs == 2;

            switch (savedPrefs)
            {
                case 0:
                    source = "Crash";
                    break;
                case 1:
                    source = "Kill";
                    break;
                case 2:
                    source = "Quit";
                    break;
                default:
                    source = "Crash";
                    break;
            }

            EventTracker.Instance.LastApplicationEnd(source);
        }

        initCrashControl = true;
        // This write happens after the report, so the previous session's value is read before it
        // is overwritten.
        SetPayerPref(0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnApplicationQuit()
    {
        SetPayerPref(2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses before Init are ignored so they cannot overwrite the previous session's value
        // before it is read.
        if (!initCrashControl)
        {
            return;
        }

        if (pauseStatus)
        {
            SetPayerPref(1);
        }
        else
        {
            SetPayerPref(0);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void SetPayerPref(int _value)
    {
        PlayerPrefs.SetInt("GameKilled", _value);
        PlayerPrefs.Save();
    }
}
