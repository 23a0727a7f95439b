/*
 * Draws a full-screen colored overlay through IMGUI and animates its color. StartFade and the
 * ScreenFlash coroutine only set a target color and a per-second rate; OnGUI steps the current
 * color toward the target on each GUI event. OnGUI then stretches the one-pixel texture over the
 * screen while alpha is above zero. Awake must run first, because it creates the texture that
 * SetScreenOverlayColor writes.
 */
using UnityEngine;

public partial class CameraFade : MonoBehaviour
{
    public bool compensateTimeScale;
    private GUIStyle m_BackgroundStyle = new GUIStyle();
    private Color m_CurrentScreenOverlayColor;
    /// <summary>
    /// Change per second in all four channels, zeroed when a fade completes.
    /// </summary>
    private Color m_DeltaColor;
    private int m_FadeGUIDepth;
    private Texture2D m_FadeTexture;
    private Color m_TargetScreenOverlayColor;

    void Awake()
    {
        m_FadeTexture = new Texture2D(1, 1);
        m_FadeTexture.name = "FadeTexture";

        m_BackgroundStyle.normal.background = m_FadeTexture;

        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

    void OnGUI()
    {
        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            float _deltaTimeCompensation = 1f;
            if (compensateTimeScale)
                _deltaTimeCompensation = 1f / Time.timeScale;

            // Completion is judged on alpha alone, and the color snaps to the target once the gap
            // is smaller than one frame's step. Example: at a rate of 2 per second and a 0.016 s
            // frame the step is 0.032, so a gap of 0.02 snaps.
            if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime * _deltaTimeCompensation)
            {
                m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                m_DeltaColor = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime * _deltaTimeCompensation);
            }
        }

        if (m_CurrentScreenOverlayColor.a > 0)
        {
            GUI.depth = m_FadeGUIDepth;
            // The rect starts at -10 and runs past the screen size so the edges are covered.
            GUI.Label(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), m_FadeTexture, m_BackgroundStyle);
        }
    }

    public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();

        m_CurrentScreenOverlayColor = newScreenOverlayColor;
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        compensateTimeScale = false;

        // A zero or negative duration applies the color at once instead of dividing by it, and
        // leaves the target and rate untouched.
        if(fadeDuration <= 0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
            return;
        }

        m_TargetScreenOverlayColor = newScreenOverlayColor;
        // Example: fading from clear black to opaque black over 2 s gives an alpha rate of +0.5
        // per second.
        m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
    }

    public void ScreenFlash(Color _newScreenOverlayColor, float _fadeInTime, float _timeOnColor, float _fadeOutTime, bool _compensateTimeScale = false)
    {
        // Cancels a flash still waiting, so its fade-out cannot override this one.
        StopAllCoroutines();
        compensateTimeScale = _compensateTimeScale;
        StartCoroutine(ApplyScreenFlash(_newScreenOverlayColor, _fadeInTime, _timeOnColor, _fadeOutTime));
    }

    System.Collections.IEnumerator ApplyScreenFlash(Color _newScreenOverlayColor, float _fadeInTime, float _timeOnColor, float _fadeOutTime)
    {
        float _deltaTimeCompensation = 1f;
        if (compensateTimeScale)
            _deltaTimeCompensation = 1f / Time.timeScale;

        m_TargetScreenOverlayColor = _newScreenOverlayColor;
        m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / (_fadeInTime*_deltaTimeCompensation);

        if (compensateTimeScale)
        {
            yield return new WaitForSeconds(_timeOnColor);
        }
        else
        {
            yield return new WaitForSeconds(_timeOnColor*_deltaTimeCompensation);
        }

        // After the hold, the target keeps the same RGB at zero alpha, so the overlay fades out
        // and OnGUI stops drawing it at zero.
        m_TargetScreenOverlayColor = new Color(_newScreenOverlayColor.r, _newScreenOverlayColor.g, _newScreenOverlayColor.b, 0f);
        m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / (_fadeOutTime * _deltaTimeCompensation);
    }
}
