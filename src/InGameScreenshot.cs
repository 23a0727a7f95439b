/*
 * Captures the screen to a PNG file by rendering the registered cameras one at a time into a
 * temporary texture and blitting each into a final texture, waiting for end of frame between
 * steps. AR mode uses the two AR cameras; otherwise the UI, object renderer and front UI cameras
 * are used, in that order. The component stays disabled except while a capture coroutine runs, and
 * Instance is set in Awake and cleared in OnDestroy.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Reborn.TaskManaging;

public partial class InGameScreenshot : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake, so callers such as NativeShare reach the capture through it.
	/// </summary>
	public static InGameScreenshot Instance { get; private set; }

	/// <summary>Composes the cameras' renders into the screenshot; without it the last render is kept.</summary>
	public Material m_composeScreenshotMaterial;

	/// <summary>
	/// Set at the start of each capture and read when the file is written.
	/// </summary>
	private string m_path;
	private Camera m_arCameraWorldContent;
	private Camera m_arCameraGameContent;
	private Camera m_uiCamera;
	private Camera m_objectRendererCamera;
	private Camera m_frontUiCamera;

	private void Awake()
	{
		Instance = this;
		enabled = false;
	}
	private void OnDestroy()
	{
		Instance = null;
	}

	public void TakeScreenshot(string path, bool arMode)
	{
		StartCoroutine(DelayedTakeScreenshot(path,arMode));
	}
	IEnumerator DelayedTakeScreenshot(string path, bool arMode)
	{
		m_path = path;
		enabled = true;
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		// Both textures take the screen size read when the capture starts, with a 24-bit depth
		// buffer, so the cameras render at screen resolution.
		RenderTexture tempRenderTexture = new RenderTexture(screenWidth, screenHeight, 24);
        tempRenderTexture.useMipMap = false;
		RenderTexture finalRenderTexture = new RenderTexture(screenWidth, screenHeight, 24);
        finalRenderTexture.useMipMap = false;

		if (arMode)
		{
	        CopyRender(m_arCameraWorldContent,CameraForScreenshotEnum.ARCameraWorldContent,tempRenderTexture, finalRenderTexture);
			yield return new WaitForEndOfFrame();

	        CopyRender(m_arCameraGameContent,CameraForScreenshotEnum.ARCameraGameContent,tempRenderTexture, finalRenderTexture);		
		}
		else
		{	
        	CopyRender(m_uiCamera,CameraForScreenshotEnum.UICamera,tempRenderTexture, finalRenderTexture);
			yield return new WaitForEndOfFrame();

        	CopyRender(m_objectRendererCamera,CameraForScreenshotEnum.ObjectRendererCamera,tempRenderTexture, finalRenderTexture);		
			yield return new WaitForEndOfFrame();

			CopyRender(m_frontUiCamera,CameraForScreenshotEnum.UIFrontCamera,tempRenderTexture, finalRenderTexture);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();
        // ReadPixels reads from the active render texture, so the final texture is made active
        // first and cleared afterwards.
        RenderTexture.active = finalRenderTexture;
        // RGB24 drops alpha, so the PNG is opaque.
        Texture2D tex = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, screenWidth, screenHeight), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        yield return new WaitForEndOfFrame();
        FileInfo saveFile = new FileInfo(m_path);
        // The target directory is created only when neither the file nor its folder exists yet.
        if (!saveFile.Exists && !saveFile.Directory.Exists)
        {
            Directory.CreateDirectory(saveFile.Directory.ToString());
        }
        byte[] bytes = tex.EncodeToPNG();
        // The encoded bytes are independent of the texture, so it can be destroyed before writing.
        Destroy(tex);
        File.WriteAllBytes(m_path, bytes);
        yield return new WaitForEndOfFrame();
		// Both render textures are released and destroyed only after the file is written, then the
		// component is disabled again.
		tempRenderTexture.Release();
		Destroy(tempRenderTexture);
		finalRenderTexture.Release();
        Destroy(finalRenderTexture);
		enabled = false;
    }

	/// <summary>
	/// A null camera is skipped, so an unregistered role adds nothing. Otherwise the camera is
	/// pointed at the temporary texture for one manual Render, then its target is reset to null
	/// before the result is blitted into the final texture.
	/// </summary>
	void CopyRender(Camera myCamera, CameraForScreenshotEnum cameraType, RenderTexture tempRenderTexture, RenderTexture finalRenderTexture)
	{
        if (myCamera)
        {
            myCamera.targetTexture = tempRenderTexture;
            myCamera.Render();
            myCamera.targetTexture = null;

            if (m_composeScreenshotMaterial)
            {
                Graphics.Blit(tempRenderTexture, finalRenderTexture, m_composeScreenshotMaterial);
            }
            else
            {
                Graphics.Blit(tempRenderTexture, finalRenderTexture);
            }
        }
    }
	
	/// <summary>
	/// Each role holds one camera: registering the same role again replaces the earlier camera, and
	/// values without a case are ignored.
	/// </summary>
	public void RegisterCamera(Camera myCamera, CameraForScreenshotEnum cameraForScreenshot)
	{
		switch (cameraForScreenshot)
		{
			case CameraForScreenshotEnum.UICamera:
			{
				m_uiCamera = myCamera;
				break;
			}
			case CameraForScreenshotEnum.ObjectRendererCamera:
			{
				m_objectRendererCamera = myCamera;
				break;
			}
			case CameraForScreenshotEnum.UIFrontCamera:
			{
				m_frontUiCamera = myCamera;
				break;
			}
			case CameraForScreenshotEnum.ARCameraGameContent:
			{
				m_arCameraGameContent = myCamera;
				break;
			}
			case CameraForScreenshotEnum.ARCameraWorldContent:
			{
				m_arCameraWorldContent = myCamera;
				break;
			}
		}
	}
}
