/*
 * Makes a tracked camera render into a RenderTexture sized at a multiple of the screen, and uses
 * this object's own camera to draw that texture over the whole viewport. Initialize sets up the
 * host camera so that it culls and clears nothing, then attaches to the tracked camera, and only
 * after that builds the texture. The component becomes a child of the tracked camera. Changing the
 * multiplier rebuilds the texture. OnPostRender draws a full-screen quad with renderMaterial, and
 * OnDisable detaches and destroys the texture.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ScreenResolutionChanger : MonoBehaviour
{
    public bool enableOnAwake;
    public float resolutionMultiplier = 1f;
    public float cameraDepth;
    public FilterMode textureFilterMode = FilterMode.Bilinear;
    public int textureAntialias = 1;
    public RenderTextureFormat rtFormat = RenderTextureFormat.Default;
    /// <summary>Draws the render texture to the screen.</summary>
    public Material renderMaterial;
    /// <summary>Set when the render texture is in use and must be released when disabled.</summary>
    public bool isValid;

    private bool initialized;
    private bool isUsingRt;
    private Camera cameraToTrack;
    private RenderTexture renderTexture;

    /// <summary>
    /// Static, so every instance shares it, and the last one to call Initialize or CreateRT sets
    /// it.
    /// </summary>
    private static Camera rtCamera;

    public static Camera RtCamera
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return ScreenResolutionChanger.rtCamera;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private set
        {
            ScreenResolutionChanger.rtCamera = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if (this.enableOnAwake)
        {
            // Passing null makes SetCamera fall back to Camera.main.
            this.Initialize(null, this.resolutionMultiplier);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        if (!this.isValid)
        {
            return;
        }
        this.cameraToTrack.targetTexture = null;
        Object.Destroy(this.renderTexture);
        // Clearing the flag lets a later Initialize call set everything up again.
        this.initialized = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(Camera _cameraToTrack, float _resolutionMultplier)
    {
        if (this.initialized)
        {
            return;
        }
        this.initialized = true;
        this.resolutionMultiplier = _resolutionMultplier;
        ScreenResolutionChanger.RtCamera = base.gameObject.GetComponent<Camera>();
        ScreenResolutionChanger.RtCamera.clearFlags = CameraClearFlags.Nothing;
        ScreenResolutionChanger.RtCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        ScreenResolutionChanger.RtCamera.cullingMask = 0;
        ScreenResolutionChanger.RtCamera.allowHDR = false;
        ScreenResolutionChanger.RtCamera.useOcclusionCulling = false;
        ScreenResolutionChanger.RtCamera.depth = this.cameraDepth;
        // This has to come before ConfigureRenderTexture, because that method returns early while
        // cameraToTrack is still null. At this point renderTexture may be null, and CreateRT calls
        // SetCamera again once the texture exists.
        this.SetCamera(_cameraToTrack);
        this.ConfigureRenderTexture();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConfigureRenderTexture()
    {
        if (this.cameraToTrack == null)
        {
            return;
        }
        // The size is truncated and clamped to at least 4. Example: 1920x1080 at 0.5 gives
        // 960x540, and a multiplier of 0.001 gives 1x1, which is raised to 4x4.
        int a = (int)(Screen.width * this.resolutionMultiplier);
        int a2 = (int)(Screen.height * this.resolutionMultiplier);
        if (a < 4)
        {
            a = 4;
        }
        if (a2 < 4)
        {
            a2 = 4;
        }
        this.CreateRT(a, a2, 24, this.textureFilterMode);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateRT(int _width, int _height, int _depth, FilterMode _filtermode)
    {
        if (this.renderTexture != null)
        {
            // The old texture is detached before it is destroyed. Destroy is deferred and only
            // works in play mode, so the editor uses DestroyImmediate.
            this.cameraToTrack.targetTexture = null;
            if (Application.isPlaying)
            {
                Object.Destroy(this.renderTexture);
            }
            else
            {
                Object.DestroyImmediate(this.renderTexture);
            }
        }
        this.isUsingRt = true;
        this.renderTexture = new RenderTexture(_width, _height, _depth, this.rtFormat);
        this.renderTexture.useMipMap = false;
        this.renderTexture.anisoLevel = 0;
        this.renderTexture.wrapMode = TextureWrapMode.Clamp;
        this.renderTexture.filterMode = _filtermode;
        this.renderTexture.antiAliasing = this.textureAntialias;
        this.renderTexture.Create();
        this.renderTexture.name = "ScreenResolutionChanger";
        this.renderMaterial.mainTexture = this.renderTexture;
        ScreenResolutionChanger.RtCamera = base.GetComponent<Camera>();
        // A rebuild also re-enables this component and the host camera, so that OnPostRender runs
        // again.
        if (!this.enabled)
        {
            this.enabled = true;
            ScreenResolutionChanger.RtCamera.enabled = true;
        }
        this.SetCamera(this.cameraToTrack);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetCamera(Camera _camera)
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }
        this.cameraToTrack = _camera;
        // Sets the tracked camera's output to the texture, and the zeroed local transform keeps
        // the host camera on the same view.
        this.cameraToTrack.targetTexture = this.renderTexture;
        this.transform.SetParent(this.cameraToTrack.transform, false);
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;
        ScreenResolutionChanger.RtCamera.fieldOfView = this.cameraToTrack.fieldOfView;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeResolutionMultiplier(float _newValue)
    {
        this.resolutionMultiplier = _newValue;
        this.ConfigureRenderTexture();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnPostRender()
    {
        if (!this.isUsingRt)
        {
            return;
        }
        GL.PushMatrix();
        // LoadOrtho maps 0 to 1 onto the viewport, so the four corner vertices with matching UVs
        // stretch the texture across the full view.
        GL.LoadOrtho();
        this.renderMaterial.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.TexCoord2(0f, 0f);
        GL.Vertex3(0f, 0f, 0f);
        GL.TexCoord2(0f, 1f);
        GL.Vertex3(0f, 1f, 0f);
        GL.TexCoord2(1f, 1f);
        GL.Vertex3(1f, 1f, 0f);
        GL.TexCoord2(1f, 0f);
        GL.Vertex3(1f, 0f, 0f);
        GL.End();
        GL.PopMatrix();
        // The texture's contents are not needed once drawn, so they are discarded after each
        // frame.
        this.renderTexture.DiscardContents();
    }
}
