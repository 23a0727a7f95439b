/*
 * Fades and scales a text message in, holds it for a set time, scales it to zero and then
 * deactivates it. The tweens carry the text component as their id, so Hide can kill any that are
 * still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public partial class ErrorMessage : MonoBehaviour {

    private Text txt;

    private void Awake() {

        txt = GetComponent<Text>();
    }

    public void Show(string _message, float _yPos, float _animTime, float _lifeTime) {

        txt.text = _message;

        RebornLocalizationExt.ArabicFix(txt);

        transform.SetLocalPositionY(_yPos / 2f);

        // Resets the alpha and scale left over from an earlier use of this reused instance before
        // the new tweens start.
        txt.Alpha(0f);
        transform.localScale = Vector3.one;

        // Scale is already one at this point, so this step only waits animTime before the hold.
        // The ease applies to the whole sequence.
        Sequence _sequence = DOTween.Sequence().Append(txt.DOFade(1f, _animTime)).Append(transform.DOScale(Vector3.one, _animTime)).SetId(txt).SetEase(Ease.OutCubic);

        _sequence.AppendInterval(_lifeTime);

        _sequence.Append(txt.transform.DOScale(Vector3.zero, _animTime)).OnComplete(Hide);

        _sequence.Play();
    }

    public void Hide() {

        gameObject.SetActive(false);

        DOTween.Kill(txt.transform, false);

        DOTween.Kill(txt, false);
    }
}
