// Stand-in for HSBColor (a colour helper script): a colour as hue, saturation, brightness (0..1 each) and alpha, converted to and from Color.
using UnityEngine;

public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;
        h = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
                h = (color.g - color.b) / delta;
            else if (max == color.g)
                h = (color.b - color.r) / delta + 2f;
            else
                h = (color.r - color.g) / delta + 4f;
            h /= 6f;
            if (h < 0f)
                h += 1f;
        }
        s = max > 0f ? delta / max : 0f;
        b = max;
        a = color.a;
    }

    public Color ToColor()
    {
        float value = Mathf.Clamp01(b);
        float saturation = Mathf.Clamp01(s);
        if (saturation <= 0f)
            return new Color(value, value, value, a);
        float sector = (h - Mathf.Floor(h)) * 6f;
        int i = (int)sector % 6;
        float f = sector - Mathf.Floor(sector);
        float p = value * (1f - saturation);
        float q = value * (1f - saturation * f);
        float t = value * (1f - saturation * (1f - f));
        switch (i)
        {
            case 0: return new Color(value, t, p, a);
            case 1: return new Color(q, value, p, a);
            case 2: return new Color(p, value, t, a);
            case 3: return new Color(p, q, value, a);
            case 4: return new Color(t, p, value, a);
            default: return new Color(value, p, q, a);
        }
    }
}
