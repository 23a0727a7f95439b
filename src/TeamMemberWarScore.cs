using UnityEngine;

/// <summary>
/// Per-member clan war record; score is fractional while attackCount is a whole count of attacks.
/// </summary>
public class TeamMemberWarScore
{
    public string id;
    public string member;
    public float score;
    public int attackCount;
}
