/*
 * Makes surrender a two-step action. The first click only switches the label and color to a
 * confirmation state. A second click made before timeToReset seconds pass runs the base button
 * action. Otherwise Update restores the saved label key and color.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SurrenderButton : RebornButton
{
    public int clicksCounter;
    public CustomLocalization localizedText;
    public Color oldColor;
    public string oldKey;
    public Color sureColor;
    public string sureLocalizationKey;
    public float timeCounter;
    public float timeToReset;

  protected override void OnClick()
  {
    if( clicksCounter == 0 )
    {
      clicksCounter++;
      oldKey = localizedText.key;
      oldColor = Button.targetGraphic.color;
      localizedText.SetKey( sureLocalizationKey );
      Button.targetGraphic.color = sureColor;
      timeCounter = 0f;
      return;
    }
    
    base.OnClick();
  }
  
  void Update()
  {
    if( clicksCounter > 0 )
    {
      timeCounter += Time.deltaTime;
      if( timeCounter > timeToReset )
      {
        // Dropping the counter to zero stops this timer. It also means the next click starts the
        // confirmation over again.
        clicksCounter--;
        localizedText.SetKey( oldKey );
        Button.targetGraphic.color = oldColor;
      }
    }
  }
  
  public void OnClickFromBackButton()
  {
    OnClick();
  }
}
