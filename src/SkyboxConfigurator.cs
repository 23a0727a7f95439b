/*
 * Sets the scene's skybox material on Awake, and sets the custom cubemap as the default reflection
 * source.
 */
using UnityEngine;

public partial class SkyboxConfigurator : MonoBehaviour {
	public Material gladiatorsSkyboxMaterial;
	public Cubemap reflectionCube;


	void Awake () 
	{
		RenderSettings.skybox = gladiatorsSkyboxMaterial;

		RenderSettings.defaultReflectionMode = UnityEngine.Rendering.DefaultReflectionMode.Custom;

		RenderSettings.customReflection = reflectionCube;
	}
	

}
