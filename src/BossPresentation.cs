/*
 * Boss-name panel that starts hidden, scales in on Open and plays a sound once the animation
 * completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class BossPresentation : MonoBehaviour
{
    public AudioClip soundClip;

    public float animationTime;
    public Text bossName;
    public Ease easeType;
    public Transform parent;

    private void Awake()
    {
        gameObject.SetActive(false);
    }
    public void Open(string _bossName)
    {
        gameObject.SetActive(true);
        bossName.text = _bossName;
        RebornLocalizationExt.ArabicFix(bossName);
        // From() animates from twice the current scale down to the current scale.
        parent.DOScale(parent.transform.localScale * 2, animationTime).From().SetEase(easeType).OnComplete(
            () => SoundManager.Instance.Play2DSound(soundClip, SoundManager.SoundMangerAudiomixers.Sfx));
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
