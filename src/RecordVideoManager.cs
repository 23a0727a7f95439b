/*
 * Gives scenes one shared RecordVideoManager, found lazily through Instance, and routes each
 * combat exit reason to either stopping or discarding a recording. IsRecordVideoAvilable,
 * IsRecording and RecordingAvailable return false, and StartRecord, StopRecord, Preview and
 * Discard have empty bodies, so calls here complete without effect.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class RecordVideoManager : MonoBehaviour
{
    /// <summary>
    /// Holds the cached scene lookup; being public, it can also be assigned directly, and the
    /// getter then returns that value without searching.
    /// </summary>
    public static RecordVideoManager instance;

    public static RecordVideoManager Instance
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // The scene is searched only while the cache is null, so later calls skip the search;
            // if no RecordVideoManager exists, null is returned and the next call searches again.
            if (instance == null)
            {
                instance = UnityEngine.Object.FindObjectOfType<RecordVideoManager>();
            }
            return instance;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsRecordVideoAvilable()
    {
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RecordCombatFinish(CombatManager.EXIT_REASON _reason)
    {
        // MATCH_ENDED is the only reason that calls StopRecord; every other listed reason calls
        // Discard, and an unlisted value matches no case and does nothing.
        switch (_reason)
        {
            case CombatManager.EXIT_REASON.FIND_NEXT:
                {
                    Discard();
                    return;
                }
            case CombatManager.EXIT_REASON.MATCH_ENDED:
                {
                    StopRecord();
                    return;
                }
            case CombatManager.EXIT_REASON.ERROR:
                {
                    Discard();
                    return;
                }
            case CombatManager.EXIT_REASON.CONNECTION_LOST:
                {
                    Discard();
                    return;
                }
            case CombatManager.EXIT_REASON.SURRENDER_BEFORE_BATTLE:
            case CombatManager.EXIT_REASON.SURRENDER_DURING_BATTLE:
            case CombatManager.EXIT_REASON.TIME_OUT:
            case CombatManager.EXIT_REASON.EXIT:
                {
                    Discard();
                    return;
                }
            case CombatManager.EXIT_REASON.REPLAY_EXIT:
                {
                    Discard();
                    return;
                }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsRecording()
    {
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StartRecord()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StopRecord()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Preview()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Discard()
    {
    }

    public bool RecordingAvailable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return false;
        }
    }
}
