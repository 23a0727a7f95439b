// Stand-in for the Unity engine: TextAnchor and the other text layout enums.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerRight = 8
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }
}
