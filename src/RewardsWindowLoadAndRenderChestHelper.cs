/*
 * Loads a chest, either from a Resources path or from the default prefab, and passes it to the
 * object renderer sized to the render texture image. It then reports the chest to the caller.
 * Loading is synchronous, so the callback runs before Initialize returns.
 */
using System;
using UnityEngine;


public partial class RewardsWindowLoadAndRenderChestHelper : MonoBehaviour
{
    public void Initialize(Action<ChestController> _chestLoadedCallback, string _chestPath = null)
    {
        // Sets the next allowed click half a second ahead of the current unscaled time.
        GFFUIFloat.NextClick = Time.unscaledTime + 0.5f;

        renderTextureImageForChest.gameObject.SetActive(true);

        LoadChest(_chestPath, (_newChest) =>
        {
            var rectTransform = renderTextureImageForChest.GetComponent<RectTransform>();
            Vector2 chestSizeInPixel = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, rectTransform);
            // The render size is the image's on-screen size in pixels as seen by the HUD camera,
            // truncated to whole pixels.
            ObjectRenderer.Instance.OpenInstantiated(_newChest.gameObject, RENDER_TO_TEXTURE_CONFIG, (int) chestSizeInPixel.x, (int) chestSizeInPixel.y, 15f, 1f, 30f, false);
            renderTextureImageForChest.gameObject.SetActive(false);

            _chestLoadedCallback(_newChest);
        });
    }

    public void Close()
    {
        if (ObjectRenderer.Instance != null)
        {
            ObjectRenderer.Instance.Close();
        }
    }

    private void LoadChest(string _chestPath, Action<ChestController> _chestLoadedCallback)
    {
        ChestController newChest = null;
        string chestPath = _chestPath;

        // A null or empty path, or a path with no ChestController prefab, falls back to
        // defaultChest.
        if (!string.IsNullOrEmpty(chestPath))
        {
            var loadObj = Resources.Load<ChestController>(chestPath);
            if (loadObj != null)
            {
                newChest = Instantiate<ChestController>(loadObj);
            }
        }

        if (newChest == null)
        {
            newChest = Instantiate<ChestController>(defaultChest);
        }

        _chestLoadedCallback(newChest);
    }
}
