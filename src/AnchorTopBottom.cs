/// <summary>Edge of the frame a fighter thumbnail is anchored to.</summary>
public enum AnchorTopBottom
{
    TOP,
    BOTTOM
}
