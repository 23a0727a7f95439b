using UnityEngine;

public partial class WeaponUVAnim : MonoBehaviour
{
  void Start()
  {
    material = GetComponent<Renderer>().material;
  }
  
  void Update()
  {
    // Offset grows without wrapping and scrolls the _Detail texture at speed units per second.
    currentOffset += speed * Time.deltaTime; 
    material.SetTextureOffset( "_Detail", currentOffset );
  }
}
