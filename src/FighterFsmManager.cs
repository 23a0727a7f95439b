/// <summary>
/// Holder of the fighter AI kinds a development preset can pick (CombatEvaluator.FighterInput.ai).
/// </summary>
public static class FighterFsmManager
{
    public enum FSMTypes
    {
    }
}
