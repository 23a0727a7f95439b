// Stand-in for the Unity engine: SpriteAtlas and SpriteAtlasManager (no sprite is packed here).
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> m_Sprites = new List<Sprite>();
    }

    // Late-binding atlas requests: no atlas is left unloaded here, so none is ever asked for.
    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
