/*
 * Bakes a customised skin texture on the GPU. The source diffuse, mask and tattoo textures are
 * combined with the colours and hue, saturation and light values from a SkinConfig. A private copy
 * of the render material runs four shader passes in turn, passing the image back and forth between
 * a temporary render texture and the output. The output texture is written back into the caller's
 * SkinConfig.
 */
using UnityEngine;

public partial class SkinTextureGenerator: MonoBehaviour{

	private void Awake(){
		// Copying the material lets the texture and colour settings below change this instance
		// only, not the shared material asset.
		instantiateRTMaterial = new Material(rtMaterialAndroid);
	}

	#region public methods
	public void GetSkinTexture(Texture _originalDifuse, Texture _mask, Texture _tatoos, ref SkinManager.SkinConfig _skinConfig){
		CreateTexture(_originalDifuse, _mask, _tatoos, ref _skinConfig);
	}
	#endregion

	#region private methods
	private void CreateTexture(Texture _originalDifuse, Texture _mask, Texture _tatoos, ref SkinManager.SkinConfig _skinConfig){

		RenderTexture tempRenderTextureHSL;
		RenderTexture temp;
		
		// Non-RenderTexture sources get a new ARGB32 output of the same size. A RenderTexture
		// source is reused as the output.
		if(_originalDifuse.GetType() != typeof(RenderTexture)){
			RenderTextureFormat rfm = RenderTextureFormat.ARGB32;
			tempRenderTextureHSL = new RenderTexture(_originalDifuse.width, _originalDifuse.height, 0, rfm);
		}else{
			tempRenderTextureHSL = (RenderTexture)_originalDifuse;
		}
		
		tempRenderTextureHSL.name = string.Format("{0}_RT", _originalDifuse.name);
		
		instantiateRTMaterial.SetTexture("_MainTex", _originalDifuse);
		instantiateRTMaterial.SetTexture("_MaskTex", _mask);
		instantiateRTMaterial.SetTexture("_DetailTex", _tatoos);
		
		instantiateRTMaterial.SetInt("_DetailChannel", _skinConfig.detailIndex);
		
		instantiateRTMaterial.SetColor("_ColorMask1", _skinConfig.colorMask1);
		instantiateRTMaterial.SetColor("_ColorMask2", _skinConfig.colorMask2);
		instantiateRTMaterial.SetColor("_ColorMask3", _skinConfig.colorMask3);
		instantiateRTMaterial.SetColor("_ColorMask4", _skinConfig.colorMask4);
		instantiateRTMaterial.SetColor("_ColorMask5", _skinConfig.colorMask5);
		instantiateRTMaterial.SetColor("_DetailTexColor", _skinConfig.colorDetail);
		
		SkinManager.SkinHSLConfig _skinHslConfig = _skinConfig.skinHSLConfig;
		instantiateRTMaterial.SetFloat("_HueShiftSkin", _skinHslConfig.skinHue);
		instantiateRTMaterial.SetFloat("_SatSkin", _skinHslConfig.skinSaturation);
		instantiateRTMaterial.SetFloat("_LightSkin", _skinHslConfig.skinLight);
		instantiateRTMaterial.SetTexture("_OriginalTex", _originalDifuse);

		// The temporary texture matches the source size. It holds the intermediate image between
		// passes and is released once the passes are done.
		temp = RenderTexture.GetTemporary(_originalDifuse.width, _originalDifuse.height, 0, RenderTextureFormat.ARGB32);

		// Passes 0 to 3 alternate targets, so each pass reads the result of the one before it:
		// source to temp, temp to output, output to temp, temp to output. The last pass ends in
		// the output texture.
		Graphics.Blit(_originalDifuse, temp, instantiateRTMaterial, 0);
		tempRenderTextureHSL.DiscardContents();
		
		Graphics.Blit(temp, tempRenderTextureHSL, instantiateRTMaterial, 1);
		temp.DiscardContents();
		
		Graphics.Blit(tempRenderTextureHSL, temp, instantiateRTMaterial, 2);
		tempRenderTextureHSL.DiscardContents();
		
		Graphics.Blit(temp, tempRenderTextureHSL, instantiateRTMaterial, 3);
		temp.DiscardContents();
		
		RenderTexture.ReleaseTemporary(temp);
		// Clearing the texture slots stops the kept material from holding references to this
		// call's textures until the next call.
		instantiateRTMaterial.SetTexture("_MainTex", null);
		instantiateRTMaterial.SetTexture("_MaskTex", null);
		instantiateRTMaterial.SetTexture("_DetailTex", null);

		instantiateRTMaterial.SetTexture("_OriginalTex", null);

		_originalDifuse = null;
		_mask = null;
		_tatoos = null;

		// Because the config is passed by ref, this assignment reaches the caller's variable.
		_skinConfig.skinTexture = tempRenderTextureHSL;

		return;
	}

	#endregion
}
