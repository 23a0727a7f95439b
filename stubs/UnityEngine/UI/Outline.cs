// Stand-in for Unity UI: Outline, a Shadow drawn on all four sides.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
