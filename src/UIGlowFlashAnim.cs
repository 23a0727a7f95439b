/*
 * Plays a single glow flash on a CanvasGroup, which shrinks from m_scale to 1 while fading in and
 * then fading out. After that it hides the group and disables itself. Enabling it again restarts
 * the flash.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class UIGlowFlashAnim : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		m_startTime = Time.unscaledTime;
		m_targetGroup.alpha = 0f;
		m_targetGroup.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
		m_targetGroup.gameObject.SetActive(true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		float progress = (Time.unscaledTime - m_startTime) / m_duration;
		if (progress > 1f)
		{
			m_targetGroup.gameObject.SetActive(false);
			base.enabled = false;
			return;
		}
		float scale = Mathf.Lerp(m_scale, 1f, progress / 0.285f);
		m_targetGroup.transform.localScale = new Vector3(scale, scale, scale);
		// Lerp clamps its factor, so the scale settles within the first 28.5% of m_duration. With
		// m_fade 0.25, progress 0.1 gives alpha 0.4, and progress 0.9 gives 1-(0.15/0.25)=0.4.
		m_targetGroup.alpha = ((!(progress < 0.5f)) ? Mathf.Clamp01(1f - (progress - (1f - m_fade)) / m_fade) : Mathf.Clamp01(progress / m_fade));
	}
}
