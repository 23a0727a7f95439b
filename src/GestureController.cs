/*
 * A process-wide gate for UI input that combines an enable flag, a screens-loading flag and a
 * cooldown between button presses. Callers check CanPressButton before acting, and a passing check
 * uses up the slot by pushing the next allowed time forward. Clearing WaitingForScreens adds a
 * short extra wait before presses count again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public static class GestureController
{
    /// <summary>
    /// The unscaled time before which a press is refused; it starts at 0.25s.
    /// </summary>
    private static float m_nextButtonPress = 0.25f;
    private static float m_nextFrameTimer = 0;
    private static bool m_inputIsEnabled = true;
    private static bool m_waitingForScreens = false;
    private static bool m_dragIsEnabled = true;

    public static void EnableInput(bool state)
    {
        m_inputIsEnabled = state;
    }

    public static void EnableDrag(bool state)
    {
        m_dragIsEnabled = state;
    }

    public static bool CanDrag
    {
        get { return m_dragIsEnabled; }
    }

    public static bool WaitingForScreens
    {
        get { return m_waitingForScreens; }
        set
        {
            // It's just been set to false, meaning next frame might bring a resolution chagne.
            if(m_waitingForScreens && !value)
            {
                m_nextFrameTimer = Time.unscaledTime + 0.06f; // Almost 4 frames worth, in 60FPS
            }

            m_waitingForScreens = value;
        }
    }

    public static bool CanPressButton(float delay = 0f, bool allowMultitouch = false)
    {
        if (Time.unscaledTime >= m_nextFrameTimer)
        {
            if (m_inputIsEnabled && !m_waitingForScreens)
            {
                if (Time.unscaledTime >= m_nextButtonPress || allowMultitouch)
                {
                    // At time 10 with a delay of 0.5, the next press is allowed from 10.75.
                    // allowMultitouch skips the wait here but still resets it.
                    m_nextButtonPress = Time.unscaledTime + 0.25f + delay;

                    return true;
                }
            }
        }

        return false;
    }
}
