using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Utility class for generating clan banners
/// </summary>
public static partial class ClanBannerBlitter {

    [System.Serializable]
    public partial class BlitData {

        /// <summary>
        /// True to use the swatches system, the current swatch texture and the two swatch indeces
        /// </summary>
        public bool useSwatches;

        public byte swatch1;

        public byte swatch2;

        public Vector2 scale;

        public Vector2 offset;

    }

    private static Shader blitShader;

    private static int swatchCount = 1;

    private static RenderTexture rt;

    /// <summary>
    /// Color palette to use for images.
    /// </summary>
    public static Texture2D SwatchTexture {

        [MethodImpl(MethodImplOptions.NoInlining)]
        get {
            return swatchesTex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set {
            swatchesTex = value;
            // The palette height sets the swatch count for ConvertSwatchIndex; with no palette the
            // count falls back to 1 so that conversion never divides by zero.
            swatchCount = swatchesTex != null ? swatchesTex.height : 1; //normally the height is the count of colors in the swatches.
        }
    }

    /// <summary>
    /// Blitter shader
    /// </summary>
    public static Shader Shader {

        [MethodImpl(MethodImplOptions.NoInlining)]
        get {
            return blitShader;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set {
            blitShader = value;
        }
    }

    /// <summary>
    /// last rendered Texture
    /// </summary>
    public static RenderTexture LastRender {

        [MethodImpl(MethodImplOptions.NoInlining)]
        get {
            return rt;
        }
    }

    /// <summary>
    /// Setup Swatches and shader
    /// </summary>
    /// <param name="_swatchesTex">The clan banner color palette</param>
    /// <param name="_shader">The banner shader</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Setup(Texture2D _swatchesTex, Shader _shader) {
        SwatchTexture = _swatchesTex;
        Shader = _shader;
    }

    /// <summary>
    /// Generates the image from the blit data.
    /// </summary>
    /// <param name="data">BlitData entries</param>
    /// <param name="resolution">Texture Resolution</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RenderTexture GenerateTexture(BlitData[] data, int resolution = 256) {

        // The render texture is shared between calls, so each call overwrites what the last one
        // returned.
        if (rt != null)
        {
            rt.Release();//release the old render texture
            rt.width = resolution;
            rt.height = resolution;
        }
        else
        {
            rt = new RenderTexture(resolution, resolution, 24, RenderTextureFormat.ARGB32);
        }

        // Clears the target to (0, 128, 128, 0) before layering, so areas no layer covers stay
        // fully transparent.
        Texture2D temp = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        temp.SetPixels(new Color[] { new Color32(0, 128, 128, 0) });
        temp.Apply();
        Graphics.Blit(temp, rt);
        GameObject.Destroy(temp);

        //ensure the size of the texture is as expected
        if (rt.width != resolution)
        {
            rt.width = resolution;
            rt.height = resolution;
        }

        int count = data.Length;

        //the default render target
        RenderTexture currentRenderTarget = new RenderTexture(resolution, resolution, 24, RenderTextureFormat.ARGB32);

        //the blitter for masked textures swatches
        Material blitter = new Material(blitShader);

        //the blitter for non masked and non swatched textures
        Material defaultBlitter = new Material(Graphic.defaultGraphicMaterial.shader);

        Vector4 clipRect = new Vector4(0, 0, 1, 1);   //cliping to 1

        blitter.SetTexture("_Swatch", swatchesTex);
        blitter.SetVector("_ClipRect", clipRect);
        defaultBlitter.SetVector("_ClipRect", clipRect);

        for (int i = 0; i < count; i++)
        {
            // Inverts the layer scale for Blit's UV scale, so 2 samples half the UV range and
            // draws the source twice as large.
            Vector2 scale = new Vector2(1f / data[i].scale.x, 1f / data[i].scale.y);
            // Keeps the scaled layer centred and shifts it by half the offset in UV units; for
            // scale 2 and offset 0 this gives -(0.5 - 1) / 2 = 0.25.
            Vector2 offset = new Vector2(-data[i].offset.x * scale.x / 2f - (scale.x - 1) / 2f, -data[i].offset.y * scale.y / 2f - (scale.y - 1) / 2f);

            // Every layer is first drawn into one scratch target and then composited onto rt.
            Graphics.Blit(data[i].texture, currentRenderTarget, scale, offset);

            if (data[i].useSwatches)
            {
                // Swatch indices go into the red and green channels of the material color; blue
                // and alpha stay at 255.
                blitter.color = new Color32(ConvertSwatchIndex(data[i].swatch1, swatchCount), ConvertSwatchIndex(data[i].swatch2, swatchCount), 255, 255);
                blitter.SetTexture("_MaskTex", data[i].maskTexture);

                Graphics.Blit(currentRenderTarget, rt, blitter);
            }
            else
            {
                Graphics.Blit(currentRenderTarget, rt, defaultBlitter);
            }
        }

        GameObject.Destroy(blitter); //cleanup
        GameObject.Destroy(defaultBlitter); //cleanup
        GameObject.Destroy(currentRenderTarget); //cleanup

        rt.name = "ClanBanner";

        return rt;
    }

    /// <summary>
    /// Need to be called to dispose textures and related references.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Dispose() {
        if (rt != null)
        {
            // Clears the active target before releasing, so the texture is not still bound while
            // it is destroyed.
            RenderTexture.active = null;
            rt.Release();//release the render texture
            GameObject.Destroy(rt);
        }

        // The palette texture is only dropped here, not destroyed.
        swatchesTex = null; //dont destroy, could be used in other systems outside.
        swatchCount = 1;
        rt = null;
    }

    /// <summary>
    /// converts a swatch index to blit swatch
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte ConvertSwatchIndex(byte swatch, int count) {

        //flip the values, so 0 (default and does not change the original color is at index 255)
        return (byte)Mathf.Clamp(255 - swatch * (255f / count), 0, 255);
    }
}
