/// <summary>
/// Answers whether the combat running now is a stage of a chained match, and whether it is the
/// last battle of it.
/// </summary>
public class ChainedMatchManager
{
    private static ChainedMatchManager instance;

    public static ChainedMatchManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChainedMatchManager();
            }
            return instance;
        }
    }

    public bool IsActive
    {
        get { return CombatManager.Instance != null && CombatManager.Instance.IsChainedMatch; }
    }

    public bool IsLastBattle
    {
        get { return IsActive && !CombatManager.Instance.ThereAreMoreRounds(true); }
    }
}
