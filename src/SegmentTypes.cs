/// <summary>A/B test segment a remote setting puts the player in.</summary>
public enum SegmentTypes
{
    A,
    B,
    D,
    Variant1
}
