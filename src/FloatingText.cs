using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Runtime.CompilerServices;

/// <summary>
/// Behaviour: Floating text ui panel. Text that moves upwards and disapears.
/// </summary>
[RequireComponent(typeof(Text))]
public partial class FloatingText : GFFUIFloat
{
    public Text txt;
    public Color initialColor;
    public float lifeTime;
    public float fadeTime;
    public Vector2 offset2D;
    public Vector2 displacement2D;

    /// <summary>
    /// When Awakes, caches and inits the text panel.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Awake(){
        base.Awake();
        this.txt = this.GetComponent<Text>();
    }

    /// <summary>
    /// Animations.
    /// </summary>
    /// <param name="_target">_target.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Open(Transform _target){
        base.Open(_target);

        this.offset2D = Vector2.zero;
        this.txt.color = this.initialColor;

        Color fadeColor = this.initialColor;
        fadeColor.a = 0f;

        // The sequence is tagged with this instance so Close can kill it by id.
        Sequence seq = DOTween.Sequence().SetId(this);

        // Movement runs for lifeTime plus fadeTime while the fade starts only at lifeTime; e.g. 1s
        // life and 0.5s fade moves for 1.5s and fades in the last 0.5s.
        seq.Insert(0f, DOTween.To(()=>this.offset2D,
        (Vector2 x)=>
        {
            this.offset2D = x;
        }, this.displacement2D, this.lifeTime + this.fadeTime)
        .SetEase(Ease.Linear)
        .OnComplete(
        ()=>
        {
            // Closing on completion of the move tween deactivates the object once the fade has
            // finished too.
            this.Close();
        }));
        seq.Insert(this.lifeTime, this.txt.DOColor(fadeColor, this.fadeTime));
        seq.Play();
    }

    /// <summary>
    /// Closees this instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Close(){
        // Kill twencs

        DOTween.Kill(this, false);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Initial set up for text.
    /// </summary>
    /// <param name="_txt">Text.</param>
    /// <param name="_col">_col.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup(string _txt, Color _col){
        this.txt.color = _col;
        this.txt.text = _txt;
        // Open resets the colour to this value each time, so Setup must run before Open for the
        // new colour to show.
        this.initialColor = this.txt.color;
    }
}
