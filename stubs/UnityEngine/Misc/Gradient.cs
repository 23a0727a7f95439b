// Stand-in for the Unity engine: Gradient, colour and alpha keys evaluated by linear blending.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    public enum GradientMode { Fixed = 1 }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey { color = Color.white, time = 0f }, new GradientColorKey { color = Color.white, time = 1f } };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey { alpha = 1f, time = 0f }, new GradientAlphaKey { alpha = 1f, time = 1f } };

        /// <summary>
        /// Keeps and hands out the caller's array itself, so later edits to that array change this
        /// gradient. Unity's property copies the keys in both directions.
        /// </summary>
        public GradientColorKey[] colorKeys { get { return m_ColorKeys; } set { m_ColorKeys = value; } }
        public GradientMode mode { get; set; }

        public Color Evaluate(float time)
        {
            Color c = EvaluateColor(time);
            c.a = EvaluateAlpha(time);
            return c;
        }

        Color EvaluateColor(float t)
        {
            GradientColorKey[] k = m_ColorKeys;
            if (k == null || k.Length == 0) return Color.white;
            if (t <= k[0].time) return k[0].color;
            for (int i = 0; i < k.Length - 1; i++)
            {
                if (t > k[i + 1].time) continue;
                if (mode == GradientMode.Fixed) return k[i + 1].color;
                float span = k[i + 1].time - k[i].time;
                return Color.Lerp(k[i].color, k[i + 1].color, span <= 0f ? 1f : (t - k[i].time) / span);
            }
            return k[k.Length - 1].color;
        }

        float EvaluateAlpha(float t)
        {
            GradientAlphaKey[] k = m_AlphaKeys;
            if (k == null || k.Length == 0) return 1f;
            if (t <= k[0].time) return k[0].alpha;
            for (int i = 0; i < k.Length - 1; i++)
            {
                if (t > k[i + 1].time) continue;
                if (mode == GradientMode.Fixed) return k[i + 1].alpha;
                float span = k[i + 1].time - k[i].time;
                return Mathf.Lerp(k[i].alpha, k[i + 1].alpha, span <= 0f ? 1f : (t - k[i].time) / span);
            }
            return k[k.Length - 1].alpha;
        }
    }
}
