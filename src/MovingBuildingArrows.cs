/*
 * Marks a building with four arrows that pulse outward and back in a looping tween. Setup runs
 * once to store the home parent and grid square size, build the sequence and detach. Attach places
 * the arrows around a building's footprint and plays the tween, and Detach pauses it and hides the
 * arrows under the home parent.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A Generic Behaviour that is shared by building moving arrows
/// </summary>
public partial class MovingBuildingArrows : MonoBehaviour
{
	public void Setup(Transform _transform, float _squareSize)
	{
		// A second Setup call is ignored, so only one sequence is built.
		if (originalTr != null)
		{
			return;
		}
		originalTr = _transform;
		squareSize = _squareSize;
		float duration = 0.7f;
		float distance = 1f;
		// Tagging with this object lets Attach and Detach play and pause it by id; each arrow
		// moves one unit outward over 0.7 seconds, and -1 Yoyo loops repeat forever.
		Sequence sequence = DOTween.Sequence().SetId(this);
		sequence.Insert(0f, ShortcutExtensions.DOLocalMove(arrows[0], Vector3.left * distance, duration).SetRelative().SetEase(Ease.InOutSine));
		sequence.Insert(0f, ShortcutExtensions.DOLocalMove(arrows[1], Vector3.forward * distance, duration).SetRelative().SetEase(Ease.InOutSine));
		sequence.Insert(0f, ShortcutExtensions.DOLocalMove(arrows[2], Vector3.right * distance, duration).SetRelative().SetEase(Ease.InOutSine));
		sequence.Insert(0f, ShortcutExtensions.DOLocalMove(arrows[3], Vector3.back * distance, duration).SetRelative().SetEase(Ease.InOutSine));
		sequence.SetLoops(-1, LoopType.Yoyo);
		Detach();
	}

	public void Attach(Building _selectedBuilding)
	{
		myBuilding = _selectedBuilding;
		base.transform.parent = myBuilding.transform;
		base.transform.localPosition = Vector3.zero;
		base.gameObject.SetActive(true);
		// For example, a squareSize of 2 and an xSize of 5 give 5.
		float halfWidth = squareSize * myBuilding.xSize / 2f;
		float halfDepth = squareSize * myBuilding.ySize / 2f;
		arrows[0].localPosition = Vector3.left * (halfWidth + arrowSize) + offset;
		arrows[1].localPosition = Vector3.forward * (halfDepth + arrowSize) + offset;
		arrows[2].localPosition = Vector3.right * (halfWidth + arrowSize) + offset;
		arrows[3].localPosition = Vector3.back * (halfDepth + arrowSize) + offset;
		DOTween.Play(this);
	}

	public void Detach()
	{
		// Any exception from pausing, reparenting or hiding is swallowed, so Detach always returns
		// normally.
		try
		{
			DOTween.Pause(this);
			base.transform.parent = originalTr;
			base.gameObject.SetActive(false);
		}
		catch
		{
		}
	}
}
