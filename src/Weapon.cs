/*
 * Finds the weapon's hit point and wires its trail and color effects to it. It also reports where
 * a hit lands, either directly or projected down onto the floor. Initialize has to run before the
 * hit point or FX can be used. With debugInitialize set, Awake calls it using the
 * AnimationNotifier found on a parent.
 */
using UnityEngine;

public partial class Weapon : MonoBehaviour
{
    public bool debugInitialize;
    private Transform hitPoint;
    private WeaponFXController weaponFXController;

  private void Awake()
  {
    if( debugInitialize )
    {
      AnimationNotifier tempAnimationNotifier = GetComponentInParent< AnimationNotifier >();
      
      Initialize( tempAnimationNotifier );
    }
  }
  
  public void Initialize( AnimationNotifier _animationNotifier )
  {    
    // Get Transforms
    foreach( Transform item in GetComponentInChildren< Transform >() )
    {
      // The first component GetComponentInChildren finds is this object's own Transform, so only
      // direct children are searched. The first child whose trimmed name is "HitPoint" is used.
      if( item.name.Trim() == "HitPoint" )
      {
        hitPoint = item;
        break;
      }
    }
    
    WeaponTrailEffect tempTrailEffect = GetComponent< WeaponTrailEffect >();
    
    // The trail is only set up when both a trail component and a notifier exist.
    if( tempTrailEffect != null && _animationNotifier != null )
    {
      tempTrailEffect.Initialize( _animationNotifier, transform.parent, hitPoint );
    }

    weaponFXController = GetComponent< WeaponFXController >();
    if( weaponFXController != null )
      weaponFXController.Initialize( this );
  }
  
  public Vector3 GetHitPoint()
  {
    // Without a hit point, the weapon's own position is used.
    if( hitPoint != null )
      return hitPoint.position ;
    else
      return transform.position;
  }
  
  public Vector3 GetHitPointFloorProjection()
  {
    Vector3 originPosition;
    if( hitPoint != null )
      originPosition = hitPoint.position ;
    else
      originPosition = transform.position;
    
    // The ray starts 100 units above the origin and points down, so a hit point at height 1.5
    // casts from 101.5. It only tests the Floor layer. If nothing is hit, the result is the
    // weapon's position rather than the hit point.
    Ray ray = new Ray( originPosition + Vector3.up * 100f, Vector3.down );
    RaycastHit hit;
    if ( Physics.Raycast( ray, out hit, 100000000f, 1 << LayerMask.NameToLayer("Floor") ) )
    {
      return hit.point;
    }
    
    return transform.position;
  }

  public void DoWeaponFX()
  {
    if( weaponFXController != null )
      weaponFXController.DoColorAnim();
  }
}
