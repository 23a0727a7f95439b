/*
 * Draws a segmented progress bar whose segments are a fixed first element plus clones of a
 * template, each tinted with reached or not-reached gradient colors. Refresh first calls Clean,
 * which destroys the clones listed in garbage, so repeated refreshes don't pile up segments.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterPromoteViewHeroPackageBar : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Refresh(int _payedPackage, int _maxPackage)
	{
		this.Clean();
		this.currentLevelText.text = string.Format("{0}/{1}", _payedPackage, _maxPackage);
		// The template is enabled while cloning so the copies start active, and it is hidden again
		// at the end.
		this.template.gameObject.SetActive(true);
		if (_payedPackage > 0)
		{
			this.firsElement.GetComponent<GradientV2>().vertex1 = this.levelReachv1;
			this.firsElement.GetComponent<GradientV2>().vertex2 = this.levelReachv2;
			this.firsElement.SetActive(false);
			this.firsElement.SetActive(true);
		}
		else
		{
			this.firsElement.GetComponent<GradientV2>().vertex1 = this.levelNotReach;
			this.firsElement.GetComponent<GradientV2>().vertex2 = this.levelNotReach;
			this.firsElement.SetActive(false);
			this.firsElement.SetActive(true);
		}
		// The first element already counts as one reached segment, so this loop adds payed minus
		// one clones.
		for (int i = 1; i < _payedPackage; i = checked(i + 1))
		{
			GameObject reachedSegment = UnityEngine.Object.Instantiate<GameObject>(this.template);
			reachedSegment.transform.SetParent(this.template.gameObject.transform.parent, false);
			reachedSegment.GetComponent<GradientV2>().vertex1 = this.levelReachv1;
			reachedSegment.GetComponent<GradientV2>().vertex2 = this.levelReachv2;
			this.garbage.Add(reachedSegment);
		}
		if (_payedPackage > 0)
		{
			// This keeps reached plus pending equal to the maximum: with (3,5) there are 1 + 2
			// reached + 2 pending = 5, and with (0,5) there is the first element plus 4 pending.
			_payedPackage--;
		}
		for (int j = 1; j < _maxPackage - _payedPackage; j = checked(j + 1))
		{
			GameObject pendingSegment = UnityEngine.Object.Instantiate<GameObject>(this.template);
			pendingSegment.transform.SetParent(this.template.gameObject.transform.parent, false);
			pendingSegment.GetComponent<GradientV2>().vertex1 = this.levelNotReach;
			pendingSegment.GetComponent<GradientV2>().vertex2 = this.levelNotReach;
			this.garbage.Add(pendingSegment);
		}
		this.template.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Clean()
	{
		int i = 0;
		while (i < this.garbage.Count)
		{
			UnityEngine.Object.Destroy(this.garbage[i]);
			i = checked(i + 1);
		}
		// Clearing the list stops the next Clean from calling Destroy on objects it has already
		// destroyed.
		this.garbage.Clear();
	}
}
