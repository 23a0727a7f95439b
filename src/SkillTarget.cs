/// <summary>
/// Seven target kinds a skill can have, from none to all.
/// </summary>
public enum SkillTarget
{
    NONE,
    MYSELF,
    ENEMY,
    SOME_ALLY,
    ALLIED,
    FLOOR,
    ALL
}
