/*
 * Blocks input while any object with this component is enabled. A shared static counter drives
 * IsBlockingInput, and camera drag and zoom are turned off. Each instance remembers what it
 * disabled and restores only that.
 */
using UnityEngine;

public partial class BlockInputHelperForWindows : MonoBehaviour
{
    void OnEnable()
    {
        blockingWindowsOpened++;
        // The flags are reset on each enable, so a stale flag can't re-enable a control this
        // instance did not turn off.
        m_restoreCameraMove = false;
        m_restoreCameraZoom = false;

        if (CameraBehaviour.Instance != null && CameraBehaviour.Instance.RtsCamera != null)
        {
            if (CameraBehaviour.Instance.RtsCamera.CanMove)
            {
                m_restoreCameraMove = true;
                CameraBehaviour.Instance.ToggleDrag(false);
            }

            if (CameraBehaviour.Instance.RtsCamera.CanZoom)
            {
                m_restoreCameraZoom = true;
                CameraBehaviour.Instance.ToggleZoom(false);
            }
        }
    }

    void OnDisable()
    {
        // The counter is decremented even when there is no camera, which keeps it paired with the
        // increment in OnEnable.
        blockingWindowsOpened--;

        if (CameraBehaviour.Instance != null && CameraBehaviour.Instance.RtsCamera != null)
        {
            if (m_restoreCameraMove)
            {
                CameraBehaviour.Instance.ToggleDrag(m_restoreCameraMove);
            }

            if (m_restoreCameraZoom)
            {
                CameraBehaviour.Instance.ToggleZoom(m_restoreCameraZoom);
            }
        }
    }

    public static bool IsBlockingInput()
    {
        return blockingWindowsOpened > 0;
    }
}
