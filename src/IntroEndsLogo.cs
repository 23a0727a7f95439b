/*
 * Hidden on Awake; Open fades the background and logo in, then shows the sentence, sets HasEnded
 * and, 0.6 seconds later, starts an endlessly pulsing continue prompt.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class IntroEndsLogo : MonoBehaviour
{
	public Image background;
	public Image logo;
	public Text introSentence;
	public Text touchToContinue;

	public bool HasEnded { get; private set; }

	private void Awake()
	{
		introSentence.gameObject.SetActive(false);
		touchToContinue.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
		// From() starts the image at alpha 0 and fades it up to its current alpha.
		background.DOFade(0f, 1f).From();
		logo.DOFade(0f, 1f).From().SetDelay(0.2f).OnComplete(delegate
		{
			introSentence.gameObject.SetActive(true);
			// Invoke finds the method by its name string, so renaming TouchToContinue breaks this
			// call.
			Invoke("TouchToContinue", 0.6f);
			HasEnded = true;
		});
	}

	private void TouchToContinue()
	{
		touchToContinue.gameObject.SetActive(true);
		DOTween.ToAlpha(() => touchToContinue.color, delegate(Color x)
		{
			touchToContinue.color = x;
		}, 0f, 1.5f).SetLoops(-1, LoopType.Yoyo).From();
	}
}
