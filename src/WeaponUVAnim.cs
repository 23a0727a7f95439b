/*
 * Scrolls the material's "_Detail" texture offset every frame at speed units per second.
 */
using UnityEngine;

public partial class WeaponUVAnim : MonoBehaviour
{
    public Vector2 speed;
    private Vector2 currentOffset;
    private Material material;

  void Start()
  {
    // Using .material gives this renderer its own instance, so the scrolling does not affect other
    // objects that share the material.
    material = GetComponent<Renderer>().material;
  }
  
  void Update()
  {
    currentOffset += speed * Time.deltaTime; 
    material.SetTextureOffset( "_Detail", currentOffset );
  }
}
