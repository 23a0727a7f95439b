/*
 * Shows a radial loading fill on a child Image until SetTexture puts a texture on a child
 * RawImage. Awake must find both children first, and tweens use this component as their id, so
 * each DOTween.Kill(this) stops the spinner loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class RenderTextureImage : MonoBehaviour {
    /// <summary>A loading animation is shown until the texture is set.</summary>
    public bool showLoading;

    public Image img { get; private set; }
    public RawImage rawImg { get; private set; }



    public bool IsBusy {
        get {
            return img != null && img.enabled;
        }
    }

    void Awake () {
        img = GetComponentInChildren<Image>( );
        rawImg = GetComponentInChildren<RawImage>( );
        img.enabled = false;
        rawImg.enabled = false;
    }

    void OnEnable () {
        ShowLoading( );
    }

    void OnDisable () {
        Hide( );
    }

    public void ShowLoading () {
        if ( showLoading ) {
            // Checking enabled keeps a repeated call from starting a second tween loop.
            if (img.enabled == false ) {
                img.enabled = true;
                PlayLoading( );
            }
            return;
        }
        // Without showLoading the spinner's object is deactivated, so it stays hidden.
        img.gameObject.SetActive( false );
        return;
    }

    public void Hide () {
        // Unity's null comparison is true here for a destroyed component.
        if ( this == null )
            return;
        DOTween.Kill( this, false );

        if ( img != null )
            img.enabled = false;

        if ( rawImg != null ) {
            rawImg.texture = null;
            rawImg.enabled = false;
        }
    }

    public void Remove ( bool _reset ) {
        Hide( );
        if ( _reset )
            ShowLoading( );
    }

    public void SetTexture ( Texture _texture ) {
        DOTween.Kill( this, false );

        img.enabled = false;
        rawImg.texture = _texture;
        rawImg.enabled = true;
    }

    void PlayLoading () {
        float _from, _end;
        Ease _ease;

        _from = 1;
        _end = 0;
        _ease = Ease.InCubic;
        if ( img.fillClockwise ) {
            _from = 0;
            _end = 1;
            _ease = Ease.OutCubic;
        }
        img.fillClockwise = !img.fillClockwise;
        DOTween.Kill( this, false );
        // Fill jumps to _end and tweens to _from over 0.9 s; with fillClockwise true that is 1 to
        // 0, and the flip above makes the next cycle run 0 to 1.
        img.fillAmount = _end;
        DOTween.To ( ( ) => img.fillAmount, ( x ) => img.fillAmount = x, _from, 0.9f ).SetId ( this ).SetEase ( _ease ).OnComplete ( PlayLoading );

    }
}
