/// <summary>
/// Features the live settings can unlock for a user.
/// </summary>
public enum UnlockedFeature
{
    GOD
}
