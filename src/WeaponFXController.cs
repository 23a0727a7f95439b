/*
 * Flashes a weapon's material color toward targetColor along a curve, and spawns a hit particle at
 * the weapon's hit point. Initialize reads the renderer and its starting color and then disables
 * the component, so Update only runs while an animation is playing. DoColorAnim resets the clock
 * and enables the component. Update then blends the color until colorAnimationTime has passed and
 * restores the original color.
 */
using UnityEngine;

public partial class WeaponFXController : MonoBehaviour
{
    public GameObject particleOnHit;
    public Color targetColor = Color.white;
    public float colorAnimationTime = 0.4f;
    public AnimationCurve colorChangeCurve = new AnimationCurve();
    private Renderer myRenderer;
    private Color originalColor;
    private Weapon myWeapon;
    private float currentAnimationTime;
    private bool initialized;

  public void Initialize(Weapon weaponTarget)
  {
    myRenderer = GetComponent< Renderer >();
    originalColor = myRenderer.material.color;
    initialized = true;
    enabled = false;
    myWeapon = weaponTarget;
  }
  
  public void EmitParticleOnHit()
  {
    // This depends on myWeapon, which is only assigned by Initialize.
    ParticleSystemManager.Instance.Emit( particleOnHit, myWeapon.GetHitPoint(), true );
  }
  
  public void DoColorAnim()
  {
    currentAnimationTime = 0.0f;
    enabled = true;
  }
  
  void Update()
  {
    if( initialized == false )
      return;
    
    float consumedTime;
    if( currentAnimationTime < colorAnimationTime )
    {
      // Elapsed time is normalized before it is fed to the curve. For example, 0.2 s out of 0.4 s
      // gives 0.5.
      consumedTime = currentAnimationTime/colorAnimationTime ;
      float curvePos = colorChangeCurve.Evaluate( consumedTime );
      myRenderer.material.color = Color.Lerp( originalColor, targetColor, curvePos ) ;
      currentAnimationTime += Time.deltaTime;
    }
    else
      StopColorAnim();
  }

  void StopColorAnim()
  {
    enabled = false;
    // Turning the component off here ends the Update calls until the next DoColorAnim.
    myRenderer.material.color = originalColor;
  }
  
  public void ToggleColor( bool toggle )
  {
    if( toggle )
    {
      // This does not stop an animation that is running, so Update overwrites this color on the
      // next frame.
      myRenderer.material.color = targetColor;
    }
    else
    {
      myRenderer.material.color = originalColor;
    }
  }
}
