/// <summary>Side of the frame a fighter thumbnail is anchored to.</summary>
public enum AnchorSides
{
    LEFT,
    RIGHT
}
