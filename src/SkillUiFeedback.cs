/*
 * Shows a skill's icon with a number and plays a short animation each time that number changes.
 * Initialize stores the id, records the text's starting color, sets the sprite and hides the
 * widget. Refresh switches the widget on and runs RefreshCoroutine. The coroutine formats the
 * value, finishes any tweens still running, and then plays either a grow-back-and-tint effect for
 * a positive change or a quick shrink pulse for a negative one. A value that rounds to zero hides
 * the widget.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillUiFeedback : MonoBehaviour
{
    public Tween activeTween;
    public Tween activeTweenText;
    public float appearTweenTime;
    public float currentValue;
    public Ease easeType;
    public Image icon;
    public Color negativeTextColor;
    public Color originalColor;
    public Color positiveTextColor;
    public float scaleDownDelay;
    public float scaleFactor;
    public bool valueIsPercentage;
    public Text valueText;

  public string Id { get; private set; }
  public void Initialize( string _id, Sprite _icon )
  {
    Id = _id;
    // The color read here is restored at the start of each refresh, so a tint left by an earlier
    // tween does not carry over.
    originalColor = valueText.color;
    icon.sprite = _icon;
    gameObject.SetActive( false );
  }
  
  public void Refresh( float _newValue, bool _positive, bool _valuIsPercentage )
  {
    gameObject.SetActive( true );
    
    // If a parent is inactive, the object stays inactive in the hierarchy even after SetActive,
    // and Unity cannot start a coroutine on it, so the refresh is skipped.
    if( gameObject.activeInHierarchy == false )
      return;
    
    StartCoroutine( RefreshCoroutine( _newValue, _positive, _valuIsPercentage ) );
  }
  
  public IEnumerator RefreshCoroutine( float _newValue, bool _positive, bool _valuIsPercentage )
  {
    valueIsPercentage = _valuIsPercentage;
    currentValue = _newValue;
    
    // Percentages are stored as fractions. For example, 0.256 becomes 26 and shows "26%", while a
    // plain 3.4 shows "3". A fraction such as 0.004 rounds to 0 and hides the widget.
    int convertedValue = valueIsPercentage ? Mathf.RoundToInt( currentValue * 100f ) : Mathf.RoundToInt( currentValue );
    if( convertedValue == 0 )
    {
      currentValue = 0f;
      gameObject.SetActive( false );
      yield break;
    }
    
    if( valueIsPercentage )
      valueText.text = string.Format( "{0}%", convertedValue );
    else
      valueText.text = convertedValue.ToString();
    
    if( activeTween != null )
    {
      // Completing the old tween jumps it to its end state. The wait lets that frame settle before
      // the scale and color are reset below.
      activeTween.Complete( true );
      yield return new WaitForEndOfFrame();
    }
    
    if( activeTweenText != null )
    {
      activeTweenText.Complete( true );
      yield return new WaitForEndOfFrame();
    }
    
    transform.localScale = Vector3.one;
    valueText.color = originalColor;
    
    if( _positive )
    {
      if( currentValue != 0f )
      {
        gameObject.SetActive( true );
        valueText.gameObject.SetActive( true );
        float activeTweenTime = appearTweenTime;
        
        // The widget starts enlarged by scaleFactor and shrinks back to normal size after
        // scaleDownDelay. The text fades to the positive color and back in two yoyo loops.
        transform.localScale = Vector3.one * scaleFactor;
        activeTween = transform.DOScale( Vector3.one, activeTweenTime ).SetEase( easeType ).SetDelay( scaleDownDelay );
        activeTweenText = valueText.DOColor( positiveTextColor, activeTweenTime ).SetLoops( 2, LoopType.Yoyo );
      }
      else
        gameObject.SetActive( false );
    }
    else
    {
      if ( currentValue == 0f )
      {
        gameObject.SetActive( false );
        yield break;
      }
      
      valueText.gameObject.SetActive( true );
      // A negative change squeezes the widget to half size and back, and flashes the negative
      // color, each over two 0.12 s yoyo loops.
      activeTween = transform.DOScale( Vector3.one * 0.5f, 0.12f ).SetLoops( 2, LoopType.Yoyo ); 
      activeTweenText = valueText.DOColor( negativeTextColor, 0.12f ).SetLoops( 2, LoopType.Yoyo );
    }
  }

  public bool IsInitialized()
  {
    return !string.IsNullOrEmpty( Id );
  }
}
