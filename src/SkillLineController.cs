/*
 * Draws a flat sprite line on the ground plane from a fighter marker to either another marker or a
 * plain transform, and redraws it every frame in Update while those ends are set. Enable sets the
 * ends and can tween distanceAnimatedValue from 0 to 1, which UpdateLine multiplies into the x
 * scale so the line grows over animationTime. The colour follows a marker unless SetCustomColor
 * turns autoSetColor off. AutoDestroy waits, fades the sprite, then destroys the object, and
 * calling it again restarts the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public partial class SkillLineController : MonoBehaviour
{
	public bool alreadyEnabled;
	public float animationTime;
	public Coroutine autoDestroyCoroutine;
	public float distanceAnimatedValue;
	public FighterWorldMarker fromMarker;
	public FighterWorldMarker toMarker;
	public Transform toTransform;

	[HideInInspector] public Color color;
	[HideInInspector] public bool autoSetColor = true;

	SpriteRenderer line;
	private float originalLineYScale;
	private Material material;

	private void Awake() 
	{
		line = GetComponent<SpriteRenderer>();
		originalLineYScale = line.transform.localScale.y;
		material = GetComponent<SpriteRenderer>().material;
		// Enable sets this flag before activating, so an Awake triggered by that activation does
		// not hide the object again.
		if (!alreadyEnabled) gameObject.SetActive(false);
	}

	public Tween Enable(FighterWorldMarker _from, Transform _to, float _animationTime = 0)
	{
		alreadyEnabled = true;
		gameObject.SetActive(true);
		fromMarker = _from;
		toMarker = null;
		toTransform = _to;
		animationTime = _animationTime;

		distanceAnimatedValue = 0;
		// With no animation time, no tween is made, null is returned and the line shows at full
		// length at once.
		var tween = animationTime > 0 ? DOTween.To(() => distanceAnimatedValue, x => distanceAnimatedValue = x, 1f, animationTime) : null;
		if (animationTime <= 0) distanceAnimatedValue = 1;

		var radius = fromMarker.GetRadius();
		var color = fromMarker.GetCurrentColor();
		// Drawing now places the line before the next Update, and both ends are inset by the
		// source marker's radius.
		UpdateLine(line, fromMarker, toTransform, radius, originalLineYScale, color, false);

		return tween;		
	}

	public void Enable(FighterWorldMarker _from, FighterWorldMarker _to, float _animationTime = 0)
	{
		alreadyEnabled = true;
		gameObject.SetActive(true);
		fromMarker = _from;
		toMarker = _to;
		toTransform = toMarker.transform;
		animationTime = _animationTime;
		if (animationTime > 0)
		{
			distanceAnimatedValue = 0;
			var tween = DOTween.To(() => distanceAnimatedValue, x => distanceAnimatedValue = x, 1f, animationTime);
		}
		else
		{
			distanceAnimatedValue = 1;
		}
		UpdateLine(line, fromMarker, toMarker, originalLineYScale, true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public void SetCustomColor(Color _newColor)
	{
		autoSetColor = false;
		line.color = _newColor;
	}

	public void ChangeAlpha(float newAlpha)
	{
		var color = line.color;
		color.a = newAlpha;
		line.color = color;
	}

	private void Update()
	{
		// A marker target takes precedence, and the transform target is drawn only while toMarker
		// is null, which the transform overload of Enable ensures.
		if (fromMarker != null && toMarker != null)
			UpdateLine(this.line, fromMarker, toMarker, originalLineYScale, true);
		else if (fromMarker != null)
		{
			if (toTransform != null)
			{
				var radius = fromMarker.GetRadius();
				var color = fromMarker.GetCurrentColor();
				UpdateLine(line, fromMarker, toTransform, radius, originalLineYScale, color, false);
			}
		}			
	}

	private void UpdateLine(SpriteRenderer _line, FighterWorldMarker _from, Transform _to, float _targetRadius, float _originalLineYScale, Color _color, bool _rotate)
	{
		var radius = _from.GetRadius();
		var relativePos = _to.transform.position - _from.transform.position;
		// The start is pushed out from the source centre by its radius along the direction, and
		// both ends are flattened to height 0.2.
		var newPos = _from.transform.position + (radius * relativePos.normalized);
		newPos.y = 0.2f;
		Vector3 newEnd = _to.transform.position - (_targetRadius * relativePos.normalized);
		newEnd.y = 0.2f;

		relativePos = newEnd - newPos;

		// For example, from (0,0,0) and to (10,0,0) with radius 1 give ends at x=1 and x=9, a
		// length of 8 and an x scale of 1.6 times distanceAnimatedValue.
		var newYScale = relativePos.magnitude / 5f;

		_line.transform.position = newPos;
		var newXrotation = Mathf.Atan2(relativePos.z, relativePos.x) * Mathf.Rad2Deg;
		// The 90 degrees on x lays the sprite flat, and the Atan2 heading in the x-z plane is
		// negated for the y angle.
		_line.transform.eulerAngles = new Vector3(90, -newXrotation, 0);
		_line.transform.localScale = new Vector3(newYScale * distanceAnimatedValue, _originalLineYScale, 0);
		if (autoSetColor) _line.color = _color;
		// Only marker-to-marker lines turn the target to face the source.
		if (_rotate) _to.transform.LookAt(_from.transform.position);

		// The shader's _Size receives the current x scale, so it tracks both the length and the
		// growth animation.
		material.SetFloat("_Size", _line.transform.localScale.x);
	}

	private void UpdateLine(SpriteRenderer _line, FighterWorldMarker _from, FighterWorldMarker _to, float _originalLineYScale, bool _rotate)
	{
		var targetRadius = _to.GetRadius();
		var color =  autoSetColor ? _to.GetCurrentColor() : _from.GetCurrentColor();
		UpdateLine(_line, _from, _to.transform, targetRadius, _originalLineYScale, color, _rotate);
	}

	public void CancelAutoDestroy()
	{
		// The field is not cleared after stopping, so a later call may stop an already finished
		// coroutine.
		if (autoDestroyCoroutine!= null) StopCoroutine(autoDestroyCoroutine);
	}

	public void AutoDestroy(float _time)
	{
		CancelAutoDestroy();
		autoDestroyCoroutine = StartCoroutine(AutoDestroyCoroutine(_time));
	}

	public IEnumerator AutoDestroyCoroutine(float _time)
	{
		yield return new WaitForSeconds(_time);
		if (animationTime>0)
		{
			// The fade lasts half the grow time, or 0.3 seconds without animation, and the object
			// is destroyed only when the fade completes.
			line.DOFade(0.0f, animationTime / 2).OnComplete(()=>Destroy(gameObject));
		}
		else
		{
			line.DOFade(0.0f, 0.3f).OnComplete(()=>Destroy(gameObject));
		}
	}
}
