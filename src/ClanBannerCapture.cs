/*
 * Renders a clan banner into the camera's target texture. Both overloads store the encoded banner,
 * refresh the banner view and restart the capture coroutine. With data, the camera is enabled for
 * a single frame. With no data, the target is cleared to transparent at two frame ends.
 */
using UnityEngine;
using System.Collections;
   

public partial class ClanBannerCapture : MonoBehaviour {
    public void SetDataAndCapture(string data)
    {
        this.bannerBase64 = data;
        banner.RefreshContent(data);
        Capture();
    }

    public void SetDataAndCapture(ClanBanner data)
    {
        this.bannerBase64 = data.ToBase64();
        banner.RefreshContent(data);
        Capture();
    }


    public void Capture()
    {
        // Stops any earlier capture so two coroutines never toggle the camera at once.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = CaptureCoroutine();
        StartCoroutine(coroutine);
    }

    private IEnumerator CaptureCoroutine()
    {
        if (!string.IsNullOrEmpty(this.bannerBase64))
        {
            this.cam.enabled = true;
            yield return new WaitForEndOfFrame();
            this.cam.enabled = false;
            yield break;
        }
        else
        {
            this.cam.enabled = false;
		}
        
		yield return new WaitForEndOfFrame();
		ClearTexture();
		yield return new WaitForEndOfFrame();
		ClearTexture();
    }

    private void ClearTexture()
    {
        Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture2D.SetPixels(new Color[] { new Color32(0, 0, 0, 0) });
        texture2D.Apply();
        // Blitting the 1x1 transparent pixel stretches it over the whole target texture.
        Graphics.Blit(texture2D, cam.targetTexture);
        Destroy(texture2D);
    }
}
