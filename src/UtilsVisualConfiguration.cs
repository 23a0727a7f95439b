/*
 * Gives a piece of equipment a skin by applying the skin's main, secondary and gem materials to
 * three groups of renderers. Each renderer keeps its own main, MOSE and bump textures. An array or
 * renderer entry that is null is skipped.
 */
using UnityEngine;

public partial class UtilsVisualConfiguration : MonoBehaviour
{
  public void ConfigureSkin(GFFEquipableItemManager.SkinTypeMaterialForUtils _skinInfo )
  {
    if( mainRenderers != null )
    {
      for( int i = 0; i < mainRenderers.Length; i++ )
        AssginMaterial( mainRenderers[ i ], _skinInfo.mainMaterial );
    }
    
    if( secondaryRenderers != null )
    {
      for( int i = 0; i < secondaryRenderers.Length; i++ )
        AssginMaterial( secondaryRenderers[ i ], _skinInfo.secondaryMaterial );
    }
    
    if( gemsRenderers != null )
    {
      for( int i = 0; i < gemsRenderers.Length; i++ )
        AssginMaterial( gemsRenderers[ i ], _skinInfo.gemMaterial );
    }
  }
  
  /// <summary>
  /// Reading renderer.material gives that renderer its own material instance. A copy is taken first
  /// because CopyPropertiesFromMaterial overwrites every property, textures included. The three
  /// textures are then put back from the copy, and the copy is destroyed so it does not linger.
  /// </summary>
  void AssginMaterial( Renderer _renderer, Material _materialReference )
  {
    if (_renderer != null )
    {
      Material tempMaterial = new Material( _renderer.material );
      Material rendererMaterial = _renderer.material;
      
      rendererMaterial.CopyPropertiesFromMaterial( _materialReference );
      rendererMaterial.SetTexture( "_MainTex", tempMaterial.GetTexture( "_MainTex" ) );
      rendererMaterial.SetTexture( "_MOSE", tempMaterial.GetTexture( "_MOSE" ) );
      rendererMaterial.SetTexture( "_BumpMap", tempMaterial.GetTexture( "_BumpMap" ) );
      
      Destroy( tempMaterial );
    }
  }
}
