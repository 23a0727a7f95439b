/*
 * Plays one shared click sound when the attached Button is clicked or, if there is no Button, when
 * the attached Toggle changes value. Listeners are added on enable and removed on disable, so a
 * disabled object stays silent. Both handlers share a static throttle time and a lazily loaded
 * clip, played through SoundManager on the UI mixer.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DefaultButtonSound : MonoBehaviour
{
	/// <summary>The click played when a button has no sound of its own, loaded once.</summary>
	private static AudioClip defaultAudioClip;
	/// <summary>When a click sound last played, for all buttons: clicks closer than 0.1 s play once.</summary>
	private static float lastReproduceSecond;
	private float secondsOfDiference;

	private void OnEnable()
	{
		// A Button wins over a Toggle, so an object with both only sounds on click.
		if (GetComponent<Button>() != null)
		{
			GetComponent<Button>().onClick.AddListener(OnClickButton);
		}
		else if (GetComponent<Toggle>() != null)
		{
			GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChange);
		}
	}

	private void OnDisable()
	{
		// Same check order as OnEnable, so the listener comes off the component it was added to.
		if (GetComponent<Button>() != null)
		{
			GetComponent<Button>().onClick.RemoveListener(OnClickButton);
		}
		else if (GetComponent<Toggle>() != null)
		{
			GetComponent<Toggle>().onValueChanged.RemoveListener(OnToggleValueChange);
		}
	}

	private void OnClickButton()
	{
		// Unscaled time keeps the throttle working while the game is paused; e.g. last 5.00 s, now
		// 5.05 s gives 0.05, so no sound.
		secondsOfDiference = Time.unscaledTime - lastReproduceSecond;
		if (!(secondsOfDiference < 0.1f))
		{
			lastReproduceSecond = Time.unscaledTime;
			// The clip is loaded from Resources on the first click that passes the throttle, not
			// at startup.
			if (defaultAudioClip == null)
			{
				defaultAudioClip = Resources.Load("GeneralClick") as AudioClip;
			}
			SoundManager.Instance.Play2DSound(defaultAudioClip, SoundManager.SoundMangerAudiomixers.UI);
		}
	}

	private void OnToggleValueChange(bool success)
	{
		// The new toggle value is ignored, so switching on and off sound the same.
		secondsOfDiference = Time.unscaledTime - lastReproduceSecond;
		if (!(secondsOfDiference < 0.1f))
		{
			lastReproduceSecond = Time.unscaledTime;
			if (defaultAudioClip == null)
			{
				defaultAudioClip = Resources.Load("GeneralClick") as AudioClip;
			}
			SoundManager.Instance.Play2DSound(defaultAudioClip, SoundManager.SoundMangerAudiomixers.UI);
		}
	}
}
