// Stand-in for Unity UI: ColorBlock, the tint colours of a Selectable's states.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                var block = new ColorBlock();
                block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                block.colorMultiplier = 1f;
                return block;
            }
        }
    }
}
