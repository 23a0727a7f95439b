// Stand-in for Gamelogic Colors: ColorHSL, a colour as hue, saturation and luminance (each 0..1) made from and turned back into a Color.
using UnityEngine;

namespace Gamelogic.Colors
{
    public struct ColorHSL
    {
        public readonly float h;
        public readonly float s;
        public readonly float l;
        public readonly float a;

        internal ColorHSL(float h, float s, float l, float a = 1f)
        {
            this.h = h - Mathf.Floor(h);
            this.s = Mathf.Clamp01(s);
            this.l = Mathf.Clamp01(l);
            this.a = a;
        }

        public ColorHSL(Color color)
        {
            float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
            float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
            float hue = 0f, sat = 0f;
            float lum = (max + min) / 2f;
            float d = max - min;
            if (d > 0f)
            {
                sat = lum > 0.5f ? d / (2f - max - min) : d / (max + min);
                if (max == color.r) hue = (color.g - color.b) / d + (color.g < color.b ? 6f : 0f);
                else if (max == color.g) hue = (color.b - color.r) / d + 2f;
                else hue = (color.r - color.g) / d + 4f;
                hue /= 6f;
            }
            h = hue;
            s = sat;
            l = lum;
            a = color.a;
        }

        public Color Color
        {
            get
            {
                if (s <= 0f)
                    return new Color(l, l, l, a);
                float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
                float p = 2f * l - q;
                return new Color(Channel(p, q, h + 1f / 3f), Channel(p, q, h), Channel(p, q, h - 1f / 3f), a);
            }
        }

        private static float Channel(float p, float q, float t)
        {
            t -= Mathf.Floor(t);
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 0.5f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }

        // The hue turns round the circle (1 is a whole turn); saturation and luminance stay in 0..1.
        public ColorHSL WithHueOffset(float offset)
        {
            return new ColorHSL(h + offset, s, l, a);
        }

        public ColorHSL WithSaturationOffset(float offset)
        {
            return new ColorHSL(h, s + offset, l, a);
        }

        public ColorHSL WithLuminanceOffset(float offset)
        {
            return new ColorHSL(h, s, l + offset, a);
        }

        public ColorHSL WithLuminance(float luminance)
        {
            return new ColorHSL(h, s, luminance, a);
        }
    }
}
