using UnityEngine;

public partial class GFFAchievementInfo
{
    public enum States
    {
        complete,
        incomplete,
        totallyComplete
    }
}
