// Stand-in for the Unity engine: SpriteAtlas, a named set of sprites (none is packed here).
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> m_Sprites = new List<Sprite>();
        public int spriteCount { get { return m_Sprites.Count; } }
        public Sprite GetSprite(string name)
        {
            foreach (Sprite s in m_Sprites) if (s.name == name) return s;
            return null;
        }
        public int GetSprites(Sprite[] sprites)
        {
            int n = System.Math.Min(sprites.Length, m_Sprites.Count);
            for (int i = 0; i < n; i++) sprites[i] = m_Sprites[i];
            return n;
        }
    }
}
