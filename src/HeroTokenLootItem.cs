public partial class HeroTokenLootItem : DynamicCurveLootItem
{
	/// <summary>
	/// True while the unlocks tied to this token type are not all owned; any other token type is
	/// never receivable.
	/// </summary>
	public bool CanReceibe()
    {
        switch(tokenType)
        {
            case type.ANY_TOKEN:
                return !FighterManager.Instance.heroesUnlocks.HasAllHeroesUnlocks();
            case type.MINOTAUR_TOKEN:
                return !FighterManager.Instance.heroesUnlocks.HasAllCriaturesUnlocks();
            case type.XENA_TOKEN:
                return !FighterManager.Instance.heroesUnlocks.HasXenaUnlock();
            default:
                return false;
        }
    }
}
