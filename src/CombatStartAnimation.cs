/*
 * Plays a one-shot combat-start intro on UI images: a shield pops in, two swords slide in and
 * cross under a flashing glow, a ribbon with text appears, and then the swords swing apart as the
 * whole group fades out. DoAnimation builds every tween into one DOTween sequence and plays sounds
 * at set points. When the sequence finishes, it restores the colors and angles it changed, hides
 * the object and invokes the stored callback. Awake must run first so that each piece starts
 * hidden and is revealed by its own tween's OnStart.
 */
using System;
using UnityEngine;
using DG.Tweening;

public partial class CombatStartAnimation : MonoBehaviour
{
	public AudioClip swordSound;
	public UnityEngine.UI.Text text;

	public AudioClip battleStart;

	/// <summary>
	/// Invoked once when the sequence completes, so it must be non-null by then.
	/// </summary>
	public Action callback;
	public AudioClip crowCombatStart;
	public UnityEngine.UI.Image leftSword;
	public UnityEngine.UI.Image ribbon;
	public UnityEngine.UI.Image rightSword;
	/// <summary>
	/// DoAnimation replaces this with a new sequence on each call.
	/// </summary>
	public Sequence sequence;
	public UnityEngine.UI.Image shield;
	public UnityEngine.UI.Image swordGlow;

	/// <summary>
	/// Hiding every piece here means each one appears only when its tween starts, rather than all
	/// at once when the object is enabled.
	/// </summary>
	private void Awake()
	{
		shield.gameObject.SetActive(false);
		leftSword.gameObject.SetActive(false);
		rightSword.gameObject.SetActive(false);
		ribbon.gameObject.SetActive(false);
		swordGlow.gameObject.SetActive(false);
	}

	public void DoAnimation(Action _callback)
	{
		callback = _callback;
		gameObject.SetActive(true);
		SoundManager.Instance.Play2DSound(crowCombatStart, SoundManager.SoundMangerAudiomixers.SFX);
		sequence = DOTween.Sequence();

		float delay = 0.3f;
		// From() runs the tween from the given value back to the current one, so the shield
		// shrinks from double size to its set scale while fading in from alpha 0.
		Tween shieldScale = DOTween.To(() => shield.transform.localScale, delegate(Vector3 x)
		{
			shield.transform.localScale = x;
		}, Vector3.one * 2f, delay).From().OnStart(delegate
		{
			shield.gameObject.SetActive(true);
		}).SetEase(Ease.OutQuart);
		Tween shieldFade = DOTween.ToAlpha(() => shield.color, delegate(Color x)
		{
			shield.color = x;
		}, 0f, delay).From().SetEase(Ease.OutQuart);

		float offset = 2f;
		// These values are captured so OnComplete can restore them, because the final rotate and
		// hide tweens leave the swords and glow altered and a replay would otherwise start from
		// those values.
		Color rightSwordColor = rightSword.color;
		Color leftSwordColor = leftSword.color;
		Vector3 rightSwordAngles = rightSword.transform.eulerAngles;
		Vector3 leftSwordAngles = leftSword.transform.eulerAngles;
		float swordDuration = 0.3f;
		Ease ease = Ease.OutCubic;
		// The right sword slides in from 2 units right and 2 units down of its resting position,
		// and the left sword mirrors this from the left.
		Tween rightSwordMove = DOTween.To(() => rightSword.transform.position, delegate(Vector3 x)
		{
			rightSword.transform.position = x;
		}, rightSword.transform.position + Vector3.right * offset + Vector3.down * offset, swordDuration).From().OnStart(delegate
		{
			rightSword.gameObject.SetActive(true);
		}).SetEase(ease);
		Tween rightSwordFade = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, swordDuration).From().SetEase(ease);

		float glowDuration = 0.45f;
		Color glowColor = swordGlow.color;
		Vector3 glowAngles = swordGlow.transform.eulerAngles;
		// Two Yoyo loops of half the duration fade the glow in and then back out across the full
		// 0.45 s.
		Tween glowFade = DOTween.ToAlpha(() => swordGlow.color, delegate(Color x)
		{
			swordGlow.color = x;
		}, 0f, glowDuration / 2f).SetLoops(2, LoopType.Yoyo).From().OnStart(delegate
		{
			swordGlow.gameObject.SetActive(true);
		});
		Tween glowRotate = DOTween.To(() => swordGlow.transform.eulerAngles, delegate(Vector3 x)
		{
			swordGlow.transform.eulerAngles = x;
		}, new Vector3(0f, 0f, 35f), glowDuration);

		// The quarter-duration delay lands the left sword just after the right one, and its
		// completion plays the clash sound.
		Tween leftSwordMove = DOTween.To(() => leftSword.transform.position, delegate(Vector3 x)
		{
			leftSword.transform.position = x;
		}, leftSword.transform.position + Vector3.left * offset + Vector3.down * offset, swordDuration).From().OnStart(delegate
		{
			leftSword.gameObject.SetActive(true);
		}).SetDelay(swordDuration / 4f).SetEase(ease).OnComplete(delegate
		{
			SoundManager.Instance.Play2DSound(swordSound, SoundManager.SoundMangerAudiomixers.Radio);
		});
		Tween leftSwordFade = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, swordDuration).From().SetDelay(swordDuration / 4f).SetEase(ease);

		float ribbonDuration = 0.3f;
		Tween ribbonScale = DOTween.To(() => ribbon.transform.localScale, delegate(Vector3 x)
		{
			ribbon.transform.localScale = x;
		}, Vector3.one * 2f, ribbonDuration).From().OnStart(delegate
		{
			ribbon.gameObject.SetActive(true);
		}).OnComplete(delegate
		{
			SoundManager.Instance.Play2DSound(battleStart, SoundManager.SoundMangerAudiomixers.Radio);
		});
		Tween ribbonFade = DOTween.ToAlpha(() => ribbon.color, delegate(Color x)
		{
			ribbon.color = x;
		}, 0f, ribbonDuration).From();
		Tween textFade = DOTween.ToAlpha(() => text.color, delegate(Color x)
		{
			text.color = x;
		}, 0f, ribbonDuration).From();

		// A CanvasGroup must be on this object, and its alpha is put back after the fade-out.
		CanvasGroup group = GetComponent<CanvasGroup>();
		float groupAlpha = group.alpha;
		float fadeDuration = 0.3f;
		Tween groupFade = DOTween.To(() => group.alpha, delegate(float x)
		{
			group.alpha = x;
		}, 0f, fadeDuration).SetDelay(0.6f);

		// Without From these tweens run forward, swinging the swords 75 degrees apart with an
		// InBack wind-up while they fade to transparent.
		Tween rightSwordRotate = DOTween.To(() => rightSword.transform.eulerAngles, delegate(Vector3 x)
		{
			rightSword.transform.eulerAngles = x;
		}, rightSword.transform.eulerAngles - new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween leftSwordRotate = DOTween.To(() => leftSword.transform.eulerAngles, delegate(Vector3 x)
		{
			leftSword.transform.eulerAngles = x;
		}, leftSword.transform.eulerAngles + new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween rightSwordHide = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);
		Tween leftSwordHide = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);

		sequence.Append(shieldScale);
		sequence.Join(shieldFade);
		sequence.Append(rightSwordMove);
		sequence.Join(rightSwordFade);
		sequence.Join(leftSwordMove);
		sequence.Join(leftSwordFade);
		// If the sword stage ends at D, glowFade starts at D and stretches the sequence to D+0.45.
		// Subtracting glowDuration then also places glowRotate at D.
		sequence.Insert(sequence.Duration(true), glowFade);
		sequence.Insert(sequence.Duration(true) - glowDuration, glowRotate);
		// Append starts the ribbon after the glow ends.
		sequence.Append(ribbonScale);
		sequence.Join(ribbonFade);
		sequence.Join(textFade);
		sequence.Append(rightSwordRotate);
		sequence.Join(leftSwordRotate);
		sequence.Join(rightSwordHide);
		sequence.Join(leftSwordHide);
		sequence.Insert(sequence.Duration(true) - 0.5f, groupFade);
		sequence.Play();
		// Deactivating before the callback leaves the object hidden, and DoAnimation re-activates
		// it on any later call.
		sequence.OnComplete(delegate
		{
			group.alpha = groupAlpha;
			rightSword.color = rightSwordColor;
			leftSword.color = leftSwordColor;
			rightSword.transform.eulerAngles = rightSwordAngles;
			leftSword.transform.eulerAngles = leftSwordAngles;
			swordGlow.color = glowColor;
			swordGlow.transform.eulerAngles = glowAngles;
			gameObject.SetActive(false);
			callback();
		});
	}
}
