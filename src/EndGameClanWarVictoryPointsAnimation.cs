/*
 * Builds the DOTween sequence shown at game end when the player wins a clan war match. It fades in
 * a score panel and reveals three rows one after another: capture points, clan fame and clan XP.
 * It then moves and shrinks the panel toward an anchor. AnimateScore appends to the one sequence
 * passed by ref, so the order of its calls sets the order the rows appear. Each label's text is
 * set before its row animates; fame and XP show localized "_MAX" text once the current war's
 * totals reach fixed thresholds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class EndGameClanWarVictoryPointsAnimation : EndGameWindowAnimationForMatchType
{
	public AudioClip appearSound;
	public ParticleSystem appearParticles;

	public Image capturePointIcon;
	public GameObject capturePointParent;
	public Text capturePointScoreLabel;
	public Image clanFameIcon;
	public GameObject clanFameParent;
	public Text clanFameValueLabel;
	public Image clanXpIcon;
	public GameObject clanXpParent;
	public Text clanXPValueLabel;
	public float cupFadeInTime;
	public float cupScaleTime;
	public float delay;
	public Transform destinationAnchor;
	public float fadeInTime;
	public float finalTweenTime;
	public Image scoresBackground;
	public float scoresFadeInTime;
	public GameObject scoresParent;
	public float scoresScaleTime;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override Sequence CustomAnimation(MatchResult _result)
	{
		// Stays null on a loss, so callers get no sequence and the object is never activated.
		Sequence sequence = null;
		if (_result.IAmTheWinner())
		{
			sequence = DOTween.Sequence();
			base.gameObject.SetActive(true);
			ClanWarMultiplayerEvent baseMatch = _result.matchSnapshot.LoadBaseMatch<ClanWarMultiplayerEvent>();
			capturePointScoreLabel.text = $"+{baseMatch.CalculateMatchScore(_result)}";
			capturePointScoreLabel.ArabicFix();
			// From() starts the background fully transparent and fades it up to its current alpha.
			Tweener t = DOTweenModuleUI.DOFade(scoresBackground, 0f, fadeInTime).From();
			// The move and scale tweens are made here but appended last, so they run after all
			// three rows; Join runs the shrink alongside the move.
			Tween t2 = scoresParent.transform.DOMove(destinationAnchor.position, finalTweenTime);
			Tween t3 = scoresParent.transform.DOScale(Vector3.one * 0.7f, finalTweenTime);
			sequence.Append(t);
			AnimateScore(capturePointParent, capturePointIcon, capturePointScoreLabel, ref sequence);
			if (IsClanFameAtMax())
			{
				clanFameValueLabel.text = RebornLocalization.Get("_MAX");
				clanFameValueLabel.ArabicFix();
			}
			else
			{
				clanFameValueLabel.text = string.Format("+{0}", baseMatch.GetClanFameReward());
				clanFameValueLabel.ArabicFix();
			}
			AnimateScore(clanFameParent, clanFameIcon, clanFameValueLabel, ref sequence);
			if (IsClanXpAtMax())
			{
				clanXPValueLabel.text = RebornLocalization.Get("_MAX");
				clanXPValueLabel.ArabicFix();
			}
			else
			{
				clanXPValueLabel.text = $"+{baseMatch.GetClanXpReward()}";
				clanXPValueLabel.ArabicFix();
			}
			AnimateScore(clanXpParent, clanXpIcon, clanXPValueLabel, ref sequence);
			sequence.Append(t2);
			sequence.Join(t3);
		}
		return sequence;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AnimateScore(GameObject _parent, Image _iconImage, Text _scoreLabel, ref Sequence _sequence)
	{
		// The row stays hidden until the icon's fade completes, when OnComplete turns it back on.
		_parent.SetActive(false);
		Tween t = _iconImage.DOFade(0f, cupFadeInTime).From();
		t.OnComplete(delegate
		{
			_parent.gameObject.SetActive(value: true);
		});
		// From() with 1.5x: an icon at scale 1 starts at 1.5 and eases down to 1 after the delay.
		Tween t2 = _iconImage.transform.DOScale(_iconImage.transform.localScale * 1.5f, cupScaleTime).From().SetEase(Ease.OutQuart)
			.SetDelay(delay);
		t2.OnComplete(delegate
		{
			// The sound and particles fire at the icon's position once its scale-in ends.
			SoundManager.Instance.Play2DSound(appearSound);
			ParticleSystemManager.Instance.Emit(appearParticles.gameObject, _iconImage.transform.position, true);
		});
		Tween t3 = _scoreLabel.DOFade(0f, scoresFadeInTime).From();
		Tween t4 = _scoreLabel.transform.DOScale(_scoreLabel.transform.localScale * 1.5f, scoresScaleTime).From().SetEase(Ease.OutBounce)
			.SetDelay(delay);
		// Icon scale and fade run together, then label scale and fade run together, each pair
		// after whatever the sequence already holds.
		_sequence.Append(t2);
		_sequence.Join(t);
		_sequence.Append(t4);
		_sequence.Join(t3);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool IsClanFameAtMax()
	{
		// Outside an active war this never reports max, so the numeric reward is shown.
		if (ClanWarsManager.Instance.ClanWarState != ClanWarState.InWar)
		{
			return false;
		}
		ClanWarsData clanWarData = ClanWarsManager.Instance.GetClanWarData();
		// Missing war data also counts as not at max.
		return clanWarData != null && clanWarData.GetWinningFame() >= 1300;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool IsClanXpAtMax()
	{
		if (ClanWarsManager.Instance.ClanWarState != ClanWarState.InWar)
		{
			return false;
		}
		ClanWarsData clanWarData = ClanWarsManager.Instance.GetClanWarData();
		return clanWarData != null && clanWarData.GetWinningXP() >= 10;
	}
}
