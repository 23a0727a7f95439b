/*
 * Keeps a world-space marker on the main camera, shows a step count, and lets the caller pause its
 * animator.
 */
using TMPro;
using UnityEngine;

public partial class TargetSkillMarker : MonoBehaviour
{
    public Animator animator;
    public TextMeshProUGUI label;
    public Canvas worldCanvas;

  void Awake()
  {
    worldCanvas.worldCamera = Camera.main;
  }
  
  public void UpdateText( int _steps )
  {
    // A negative count hides the label, and this method never shows it again.
    if( _steps < 0 )
    {
      label.gameObject.SetActive( false );
      return;
    }
    
    label.text = _steps.ToString();
  }
  
  public void ToggleAnimation( bool _toggle )
  {
    animator.enabled = _toggle;
  }
}
