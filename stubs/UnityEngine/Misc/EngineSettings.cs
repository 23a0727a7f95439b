// Stand-in for the Unity engine: quality, render and device settings that are only kept (nothing rendered).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int s_Level = 2;
        /// <summary>
        /// Always these three names, unlike Unity, which lists the levels set in the project's
        /// quality settings.
        /// </summary>
        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
        public static float shadowDistance { get; set; } = 50f;
        public static ShadowProjection shadowProjection { get; set; }
        public static float shadowNearPlaneOffset { get; set; } = 3f;
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static ShadowQuality shadows { get; set; }
        public static int GetQualityLevel() { return s_Level; }
        /// <summary>
        /// Only stores the index and ignores applyExpensiveChanges. In Unity, switching level also
        /// applies that level's shadow, anti-aliasing and vSync settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
    }

    public enum ShadowProjection { CloseFit = 0, StableFit = 1 }
    public enum ShadowQuality { Disable = 0, All = 2 }

    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Material skybox { get; set; }
        public static Rendering.DefaultReflectionMode defaultReflectionMode { get; set; }
        public static Cubemap customReflection { get; set; }
    }

    public sealed class Cubemap : Texture { }

    public static class Handheld
    {
        public static void Vibrate() { }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
    }

    public enum FullScreenMovieControlMode { Full = 0, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, Fill = 3 }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void TexCoord2(float x, float y) { }
    }
}
