/*
 * Answers the sprite atlas manager's late-binding requests for the "Atlas Main" tag by loading
 * either the main atlas or a low-end variant from Resources. The handler is hooked in Awake and
 * unhooked in OnDisable, and requests for any other tag are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;

public partial class AtlasLoader : MonoBehaviour
{
    private static readonly string MAIN_ATLAS_PATH;
    private static readonly string MAIN_ATLAS_VARIANT_PATH;

    #region Atlas paths
    static AtlasLoader()
    {
        MAIN_ATLAS_PATH = $"Atlas Main";
        MAIN_ATLAS_VARIANT_PATH = $"Atlas Main LowEnd Devices";
    }
    #endregion

    #region Events
    private void Awake()
    {
        SpriteAtlasManager.atlasRequested += RequestAtlas;
    }

    private void OnDisable()
    {
        SpriteAtlasManager.atlasRequested -= RequestAtlas;        
    }

    private void RequestAtlas(string tag, Action<SpriteAtlas> callback)
    {
        if (tag.Equals("Atlas Main"))
        {
            string mainAtlasPathString = string.Empty;
            // Devices without ASTC 6x6 RGBA texture support get the variant atlas.
            bool isRGBA = SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_6x6);
            if (isRGBA)
            {
                mainAtlasPathString = MAIN_ATLAS_PATH;
            }
            else
            {
                mainAtlasPathString = MAIN_ATLAS_VARIANT_PATH;
            }

            SpriteAtlas mainAtlas = Resources.Load<SpriteAtlas>(mainAtlasPathString);
            callback(mainAtlas);

            // After answering one request it unhooks itself and destroys its own game object, so
            // it serves at most one request.
            SpriteAtlasManager.atlasRequested -= RequestAtlas;
            Destroy(this.gameObject);
        }
    }
    #endregion
}
