/*
 * Sets the renderer's material color to initialColor, then fades its alpha to endAlpha and back
 * forever (Yoyo, loops -1); disabling kills the tweens on that material.
 */
using UnityEngine;
using DG.Tweening;


public partial class ColorFade : MonoBehaviour
{
    public Color initialColor = Color.white;
    public float endAlpha;
    /// <summary>Seconds of one fade.</summary>
    public float time = 1f;

    private Material cachedMaterial;

    void Start()
    {
        cachedMaterial = GetComponent<Renderer>().material;
        cachedMaterial.color = initialColor;
        cachedMaterial.DOFade(endAlpha, time).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        DOTween.Kill(cachedMaterial);
    }
}
