/*
 * Debug hooks that set up the banner blitter and render test data to a 256 texture. Others release
 * the blitter or show its last render in a second image.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TestBannerBlit : MonoBehaviour
{
	public void Test(){
		ClanBannerBlitter.Setup (swatch, shader);
		target.texture = ClanBannerBlitter.GenerateTexture(testData, 256);
	}

	public void Dispose(){
		ClanBannerBlitter.Dispose ();
	}

	public void Link(){
		linkedImage.texture = ClanBannerBlitter.LastRender;
	}
}
