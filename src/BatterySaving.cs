/*
 * Keeps one global frame-rate mode and applies it to Unity's target frame rate only when the mode
 * changes. High and None give 60, while Med and Low both give 30. Vertical sync is turned off on
 * each change so that targetFrameRate governs the rate.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class BatterySaving
{
    public enum FrameRateMode
    {
        None,
        Low,
        Med,
        High
    }

    /// <summary>
    /// Starting at None means assigning None first is a no-op and leaves
    /// Application.targetFrameRate untouched.
    /// </summary>
    private static FrameRateMode m_frameRateMode = FrameRateMode.None;

    public static FrameRateMode Mode
    {
        get
        {
            return m_frameRateMode;
        }
        set
        {
            // Re-assigning the current mode changes nothing, so the frame rate is only written on
            // a real transition.
            if (value != m_frameRateMode)
            {
                m_frameRateMode = value;

                switch (m_frameRateMode)
                {
                    case FrameRateMode.High:
                        Application.targetFrameRate = 60;
                        break;

                    case FrameRateMode.Med:
                        Application.targetFrameRate = 30;
                        break;

                    case FrameRateMode.Low:
                        Application.targetFrameRate = 30;
                        break;

                    default:
                        Application.targetFrameRate = 60;
                        break;
                }

                QualitySettings.vSyncCount = 0;
            }
        }
    }
}
