// Stand-in for the Unity engine: Texture, Texture2D and RenderTexture, blank placeholders with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[m_Width * m_Height];
                return m_Pixels;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == m_Width * m_Height) m_Pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            return true;
        }
        // Decoding image files is rendering work: the size is kept as is and the pixels stay blank.
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Always an empty array; Unity would return the PNG-encoded bytes of the pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        // Reading back from the screen or a render texture: nothing was drawn, so the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < 16; i++) t.Pixels[i] = Color.white;
                return t;
            }
        }
        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < 16; i++) t.Pixels[i] = Color.black;
                return t;
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }
        /// <summary>
        /// format is ignored here, so it stays ARGB32, where Unity keeps the format given.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public int depth { get; set; }
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;
        public RenderTextureFormat format { get; set; }
        public void DiscardContents() { }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        /// <summary>
        /// Each call makes a new texture; Unity reuses released temporaries from a pool, and
        /// ReleaseTemporary here does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer) { format = format }; }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        ASTC_RGBA_6x6 = 56
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }
}
