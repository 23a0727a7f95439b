using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent (typeof (Camera))]
public partial class ObjectRenderer : MonoBehaviour
{
    private static readonly float RT_RES_MULTIPLIER_HIGHEND_DEVICES_LOW_RES = 2f;
    private static readonly float RT_RES_MULTIPLIER_HIGHEND_DEVICES_HIGH_RES = 1.25f;
    private static readonly int SCREEN_WIDTH_IS_LOW_RES = 1280;

    /// <summary>Parent of the rendered object.</summary>
    public Transform anchor;
    public GameObject floorPlane;
    public Color m_clearFlagColor = new Color(0f, 0f, 0f, 0f);
    /// <summary>Camera depth when the object is drawn straight to the screen.</summary>
    public float m_depthForSkipRenterToTexture = 1f;
    /// <summary>Image effects on the camera, switched off when the object is drawn straight to the screen.</summary>
    public Behaviour m_antialiasingComponent;
    public Behaviour m_beautifyComponent;
    public Behaviour m_bloomOptimizedComponent;
    public Behaviour m_amplifyColorEffectComponent;

    private GameObject instantiatedObject;
    private string thumbnailConfigId;

    public bool ShowPlane
    {
        get
        {
            return floorPlane.activeSelf;
        }
        set
        {
            floorPlane.SetActive(value);
        }
    }
    
    public static ObjectRenderer Instance { get; private set; }
    public Camera Cam { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        Cam = GetComponent<Camera>();

        gameObject.SetActive(false);

        var antialiasingComponent = GetComponent<global::UnityStandardAssets.ImageEffects.Antialiasing>();
        if (antialiasingComponent != null)
        {
            antialiasingComponent.mode = global::UnityStandardAssets.ImageEffects.AAMode.SSAA;
            antialiasingComponent.enabled = QualitySettingsConfigurator.Instance.UseRTAntialiasing;
        }
    }

    public Texture GetRenderTexture()
    {
        return Cam.targetTexture;
    }

    public Texture OpenInstantiated(GameObject _go, string _configId, int _width, int _height, float _fov = 15f, float _near = 1f, float _far = 30f, bool _autoIncreaseSharpeness = true, bool ignoreSnapshotSize = false)
    {
        SetCameraAttributes(_fov, _near, _far, ignoreSnapshotSize);

        RenderTexture result = null;
        instantiatedObject = _go;
        instantiatedObject.transform.parent = anchor;

        ThumbnailConfigsArray configs = _go.GetComponent<ThumbnailConfigsArray>();

        thumbnailConfigId = _configId;

        if (configs == null)
        {
            instantiatedObject.transform.localPosition = Vector3.zero;
            instantiatedObject.transform.localRotation = Quaternion.identity;
        }
        else
        {
            var config = configs.GetConfig(_configId);
            if (config != null)
            {
                config.PreApplyConfig(_go, Cam);
                config.ApplyConfig(_go, Cam);
            }
        }

        instantiatedObject.transform.MoveToLayer(this.gameObject.layer);

        if (this.ShowPlane)
        {
            floorPlane.transform.position = _go.transform.position;
            floorPlane.transform.forward = -_go.transform.up;
        }

        result = null;

        if (!ignoreSnapshotSize)
            result = CreateRenderTexture(_width, _height, _autoIncreaseSharpeness);
        else if (Cam.targetTexture != null)
            CleanRenderTexture();

        this.gameObject.SetActive(true);

        return result;
    }

    public Texture OpenInstantiated(GameObject _go, Vector3 _offsetPos, Vector3 _offsetRot, int _width, int _height, float _fov = 15f, float _near = 1f, float _far = 30f, Vector3 _size = default(Vector3))
    {
        SetCameraAttributes(_fov, _near, _far);

        RenderTexture result = null;
        instantiatedObject = _go;
        instantiatedObject.transform.parent = anchor;
        instantiatedObject.transform.localPosition = _offsetPos;
        instantiatedObject.transform.localRotation = Quaternion.Euler(_offsetRot);
        if (_size != default(Vector3))
        {
            instantiatedObject.transform.localScale = _size;
        }
        instantiatedObject.transform.MoveToLayer(gameObject.layer);

        result = CreateRenderTexture(_width, _height, true);

        this.gameObject.SetActive(true);

        return result;
    }

    public void SetCameraAttributes(float _fov, float _near, float _far, bool skipRenterToTexture = false)
    {
        Cam.fieldOfView = _fov;
        Cam.nearClipPlane = _near;
        Cam.farClipPlane = _far;
        ConfigureCamera(skipRenterToTexture);
    }

    private void ConfigureCamera(bool skipRenterToTexture)
    {
        if (skipRenterToTexture)
        {
            Cam.depth = m_depthForSkipRenterToTexture;
            Cam.clearFlags = CameraClearFlags.Depth;
        }
        else
        {
            Cam.depth = -2;
            Cam.clearFlags = CameraClearFlags.SolidColor;
            Cam.backgroundColor = m_clearFlagColor;
        }

        if (m_antialiasingComponent != null)
            m_antialiasingComponent.enabled = !skipRenterToTexture && QualitySettingsConfigurator.Instance.UseRTAntialiasing;
        if (m_beautifyComponent != null)
            m_beautifyComponent.enabled = !skipRenterToTexture;
        if (m_bloomOptimizedComponent != null)
            m_bloomOptimizedComponent.enabled = !skipRenterToTexture;
        if (m_amplifyColorEffectComponent != null)
            m_amplifyColorEffectComponent.enabled = !skipRenterToTexture;

        Cam.allowHDR = !skipRenterToTexture && QualitySettingsConfigurator.Instance.UseHDR;
    }

    public RenderTexture CreateRenderTexture(int _width, int _height, bool _autoIncreaseSharpeness = true)
    {
        int renderTextureWidth = _width;
        int renderTextureHeight = _height;

        if (QualitySettingsConfigurator.Instance.UseFXAA)
        {
            if (_autoIncreaseSharpeness)
            {
                float multiplier = 1.0f;

                bool isLowRes = Screen.width <= SCREEN_WIDTH_IS_LOW_RES;
                multiplier = isLowRes ? RT_RES_MULTIPLIER_HIGHEND_DEVICES_LOW_RES : RT_RES_MULTIPLIER_HIGHEND_DEVICES_HIGH_RES;

                renderTextureWidth = (int)(_width * multiplier);
                renderTextureHeight = (int)(_height * multiplier);
            }
        }

        float resolutionMultiplier = global::QualitySettingsConfigurator.Instance.resolutionMultiplier;
        renderTextureWidth = (int)(renderTextureWidth * resolutionMultiplier);
        renderTextureHeight = (int)(renderTextureHeight * resolutionMultiplier);

        if (Cam.targetTexture != null)
        {
            if (Cam.targetTexture.width == renderTextureWidth && Cam.targetTexture.height == renderTextureHeight)
            {
                return Cam.targetTexture;
            }

            UnityEngine.Object.Destroy(Cam.targetTexture);
        }

        RenderTexture result = new RenderTexture(renderTextureWidth, renderTextureHeight, 16);

        result.name = string.Format("RT {0}x{1}", renderTextureWidth, renderTextureHeight);

        result.wrapMode = TextureWrapMode.Clamp;
        result.filterMode = FilterMode.Bilinear;
        result.anisoLevel = 1;
        result.useMipMap = false;
#if !UNITY_EDITOR && UNITY_ANDROID
        result.format = global::Blackboard.androidAlphaRTFormat;
#else
        result.format = RenderTextureFormat.ARGB32;
#endif
        Cam.targetTexture = result;
        return result;
    }

    public void Close(bool _destroyInstantiatedObject = true)
    {
        gameObject.SetActive(false);

        if (_destroyInstantiatedObject)
            Destroy(instantiatedObject);

        CleanRenderTexture();
    }

    private void CleanRenderTexture()
    {
        RenderTexture rt = Cam.targetTexture;
        Cam.targetTexture = null;

        if (rt != null)
        {
            rt.Release();

            if (Application.isPlaying)
                Destroy(rt);
            else
                DestroyImmediate(rt);
        }
    }

    public static Vector2 GetRectTransformSizeInPixels(Camera _hudCamera, RectTransform _rectTransform)
    {
        Vector2 rectPixelSize = new Vector2();
        Vector3[] worldPoints = new Vector3[4];

        _rectTransform.GetWorldCorners(worldPoints);

        //The content rect equal to the transform rect. It's registred in world space local units, so it's needed to convert it to screen space pixels
        worldPoints[0] = _hudCamera.WorldToScreenPoint(worldPoints[0]);
        worldPoints[2] = _hudCamera.WorldToScreenPoint(worldPoints[2]);

        rectPixelSize.x = Mathf.Abs(worldPoints[0].x - worldPoints[2].x);
        rectPixelSize.y = Mathf.Abs(worldPoints[0].y - worldPoints[2].y);

        return rectPixelSize;
    }

    public void ToggleToneMapoping(bool _toggle)
    {
        var toneMapping = Cam.GetComponent<AmplifyColorEffect>();
        if (toneMapping != null)
        {
            toneMapping.enabled = _toggle;
        }
    }

    public void DestroyInstantiatedObject()
    {
        if (instantiatedObject != null)
        {
            UnityEngine.Object.Destroy(instantiatedObject);
        }
    }
}
