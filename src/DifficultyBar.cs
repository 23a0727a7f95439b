/*
 * Drives a slider that shows the combat XP multiplier, along with a pulsing marker for when no XP
 * is given. Awake sizes the slider from the extremes of the multiplier curve. UpdateBar sets the
 * value and shows or hides the marker. Toggle scales the bar in or out with DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public partial class DifficultyBar : MonoBehaviour
{
	#region Methods
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake()
	{
		// Evaluating at float.MinValue and float.MaxValue reads the two far ends of the curve. The
		// result at the lowest input becomes the slider maximum.
		float maxRewardMultiplierValue = MatchsFactory.Instance.xpModiferByCombatDifficulty.Evaluate(float.MinValue);
		float minRewardMultiplierValue = MatchsFactory.Instance.xpModiferByCombatDifficulty.Evaluate(float.MaxValue);
		Slider bar = GetComponent<Slider>();
		bar.minValue = minRewardMultiplierValue;
		bar.maxValue = maxRewardMultiplierValue;
		bar.value = (maxRewardMultiplierValue - minRewardMultiplierValue) / 2f;
		noXPObject.SetActive(false);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateBar(float _combatXPMultiplier)
	{
		GetComponent<Slider>().value = _combatXPMultiplier;

		//Show the "No XP here" if it is the case!
		if (_combatXPMultiplier <= 0.0f)
		{
			noXPObject.SetActive(true);
			noXPObject.transform.localScale = Vector3.one;
			// Pulses the marker from 1 to 1.2 and back every 0.75 s, without end. The next
			// positive update stops it with DOTween.Kill on this transform.
			noXPObject.transform.DOScale(Vector3.one*1.2f,0.75f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
		}
		else
		{
			DOTween.Kill(noXPObject.transform);
			noXPObject.SetActive(false);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Toggle(bool _option)
	{
		if (!_option)
		{
			transform.DOScale(Vector3.zero, 0.15f);
			return;
		}

		float animationTime = 0.2f;
		Vector3 currentScale = transform.localScale;
		// This is an exact comparison. A bar already at full scale gets the slower 1 s pop from
		// 0.8, and any other scale gets the 0.2 s one.
		if (currentScale.x == 1)
		{
			animationTime = 1f;
		}

		transform.localScale = Vector3.one *0.8f;
		transform.DOScale(Vector3.one,animationTime).SetEase(Ease.OutBack);
	}
	#endregion
 }
