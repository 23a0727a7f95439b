/*
 * Plays a flip reveal on the sibling ChestRewardInfo, hiding its back image mid-turn and then
 * running its appear effects if it has any.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MultiChestsRewardInfo : MonoBehaviour
{
    public void FlipAnimation()
    {
        var chestRewardInfo = GetComponent<ChestRewardInfo>();
        var seq = DOTween.Sequence();   //Create the seq
        // From() grows the object from zero to its current scale.
        seq.Append(transform.DOScale(0f, 0.15f).From().SetEase(Ease.OutCubic));
        // At 270 degrees the card is edge-on, so the face swap is not seen.
        seq.Append(transform.DORotate(Vector3.up * 270f, 0.2f).OnComplete(() => {
            chestRewardInfo.backImage.gameObject.SetActive(false);
            chestRewardInfo.border.enabled = true;
        }));
        seq.Append(transform.DORotate(Vector3.zero, 0.2f));
        seq.OnComplete(() =>
        {
            if (chestRewardInfo.HasAppearAnimation())
            {
                chestRewardInfo.AppearEndsFxs(true, true, true);
            }
        });

        seq.Play(); //Play the seq
    }
}
