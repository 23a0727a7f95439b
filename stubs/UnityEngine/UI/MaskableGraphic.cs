// Stand-in for Unity UI: MaskableGraphic, a Graphic that a Mask can clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
