using UnityEngine;
using DG.Tweening;
using NaughtyAttributes;


public partial class ColorFade : MonoBehaviour
{
    void Start()
    {
        cachedMaterial = GetComponent<Renderer>().material;
        cachedMaterial.color = initialColor;
        // Loops forever, fading alpha to endAlpha and back again.
        cachedMaterial.DOFade(endAlpha, time).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        DOTween.Kill(cachedMaterial);
    }
}
