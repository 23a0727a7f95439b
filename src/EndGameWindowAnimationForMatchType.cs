/*
 * Abstract base for end-game window animations per match type; hides itself on Awake, subclasses
 * return a DOTween Sequence.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.CompilerServices;

public abstract class EndGameWindowAnimationForMatchType : MonoBehaviour
{

    [MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
    {
		gameObject.SetActive(false);
	}

    public abstract Sequence CustomAnimation(MatchResult _result);
}
