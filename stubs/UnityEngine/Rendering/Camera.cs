// Stand-in for the Unity engine: Camera, nothing rendered; screen/world conversions are plain projection maths.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public bool allowHDR { get; set; }
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Identity unless set, and the conversions below never read it, while Unity builds it from
        /// field of view, aspect and clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public RenderTexture activeTexture { get { return targetTexture; } }
        public bool useOcclusionCulling { get; set; } = true;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        /// <summary>
        /// Full screen or target size, ignoring rect, while Unity scales by the camera's viewport
        /// rect.
        /// </summary>
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public static Camera.CameraCallback onPostRender;
        public delegate void CameraCallback(Camera cam);

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        /// <summary>
        /// Here the same as main, while Unity gives the camera rendering right now, or null outside
        /// rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Draws nothing, unlike Unity's Camera.Render.
        /// </summary>
        public void Render() { }

        // Half height and half width of the view at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfExtents(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToLocal(position);
            Vector2 half = HalfExtents(local.z);
            float x = half.x == 0f ? 0.5f : local.x / half.x * 0.5f + 0.5f;
            float y = half.y == 0f ? 0.5f : local.y / half.y * 0.5f + 0.5f;
            return new Vector3(x, y, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            return ToWorld(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth == 0 ? 0f : position.x / pixelWidth, pixelHeight == 0 ? 0f : position.y / pixelHeight, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 viewport)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, nearClipPlane)), transform.forward);
            Vector3 through = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 1f));
            return new Ray(transform.position, through - transform.position);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
