using UnityEngine;
using Xunit;

public class FirstCombatTests
{
    [Fact]
    public void TheFirstCombatPlacesTheGladiatorAndTheIntrosFourEnemiesAndPlaysItsIntro()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        EngineLoop.RunFrames(150);

        Assert.Single(CombatManager.Instance.GetFighters(true));
        Assert.Equal(new[] { "Intro Mindundi", "Intro Hulk", "Intro Spear", "Intro Paladina" },
            System.Array.ConvertAll(CombatManager.Instance.GetFighters(false), fighter => fighter.Data.name));
        Assert.Same(CombatManager.Instance.introState, CombatManager.Instance.Fsm.GetCurrentState());
    }
}
