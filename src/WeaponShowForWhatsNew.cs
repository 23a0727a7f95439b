/*
 * Swaps the renderer's material properties for another material's while keeping its own textures.
 * It can also spin the object around the world up axis.
 */
using UnityEngine;

public partial class WeaponShowForWhatsNew : MonoBehaviour
{
    void Start()
    {
        var renderer = GetComponent<Renderer>();
        if(renderer != null)
        {
            // The copy is taken before the overwrite, because it is the only place the original
            // textures survive.
            var normalMaterial = new Material(renderer.material);
            var newMaterial = renderer.material;
            newMaterial.CopyPropertiesFromMaterial(materialToChangeTo);
            newMaterial.SetTexture("_MainTex", normalMaterial.GetTexture("_MainTex"));
            newMaterial.SetTexture("_MOSE", normalMaterial.GetTexture("_MOSE"));
            newMaterial.SetTexture("_BumpMap", normalMaterial.GetTexture("_BumpMap"));
        }
    }

    void Update()
    {
        if (rotate)
        {
            transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed, Space.World);
        }
    }
}
