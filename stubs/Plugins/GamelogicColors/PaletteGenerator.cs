// Stand-in for Gamelogic Colors: PaletteGenerator, a component that makes a palette of colours (here: evenly spread hues from a random start).
using UnityEngine;

namespace Gamelogic.Colors
{
    public class Palette
    {
        public Color[] colors = new Color[0];
    }

    public class PaletteGenerator : MonoBehaviour
    {
        public int colorCount = 8;
        public float saturation = 0.6f;
        public float luminance = 0.5f;
        public Palette palette = new Palette();

        public void Generate()
        {
            Color[] colors = new Color[Mathf.Max(1, colorCount)];
            float start = Random.value;
            for (int i = 0; i < colors.Length; i++)
                colors[i] = new ColorHSL(start + (float)i / colors.Length, saturation, luminance).Color;
            palette.colors = colors;
        }
    }
}
