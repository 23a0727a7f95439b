/*
 * Holds one team member's war score and attack count, filled only through its constructor.
 */
using UnityEngine;

public class TeamMemberWarScore
{
    public string id;
    public string member;
    public float score;
    public int attackCount;

    public TeamMemberWarScore(string _id, string _member, float _score, int _attackCount)
    {
        id = _id;
        member = _member;
        score = _score;
        attackCount = _attackCount;
    }
}
