/*
 * Fades a Graphic in after a delay and then pulses its scale continuously. Awake saves the
 * original color so that only the alpha changes. OnEnable restarts the delay and hides the
 * graphic, and Update drives the fade and the pulse using unscaled time, so pausing through
 * timeScale does not stop it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public partial class UIFadeInAndPulse : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		m_graphic = GetComponent<Graphic>();
		m_color = m_graphic.color;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		m_startTime = Time.unscaledTime + m_delay;
		SetAlpha(0f);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (Time.unscaledTime > m_startTime)
		{
			float elapsed = Time.unscaledTime - m_startTime;
			float alpha = CurveUtils.ApplyCurve(CurveUtils.CurveType.kSineInOut, Mathf.Clamp01(elapsed / m_fadeTime));
			SetAlpha(alpha);
			// With m_amplitude 0.05, each axis moves between 0.95 and 1.05. The x axis follows
			// sine and the y axis cosine, but if m_wobble is off both axes use the sine value.
			SetScale(1f + m_amplitude * Mathf.Sin(elapsed * m_frequency), 1f + m_amplitude * Mathf.Cos(elapsed * m_frequency));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetAlpha(float alpha)
	{
		m_graphic.color = new Color(m_color.r, m_color.g, m_color.b, alpha);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetScale(float scale, float scaleY)
	{
		if (m_wobble)
		{
			base.transform.localScale = new Vector3(scale, scaleY, 1f);
		}
		else
		{
			base.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
