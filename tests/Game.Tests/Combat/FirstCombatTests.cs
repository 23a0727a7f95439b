using System.Collections.Generic;
using Xunit;

public class FirstCombatTests
{
    // The README's example: a new player's touches through the first combat's intro, lessons and end window.
    static readonly string[] Playthrough =
    {
        "wait 5", "screen", "tap", "wait 5", "tap", "wait 10", "screen",
        "tap rebornButton", "tap Gladiator Marcus Varro", "screen",
        "drag \"Gladiator Marcus Varro\" \"Gladiator Intro Spear\"", "wait 20", "screen",
        "tap", "wait 2", "tap Gladiator Intro Hulk", "wait 10", "screen",
        "tap rebornButton", "tap Gladiator Intro Paladina", "wait 5", "screen",
        "tap", "wait 2",
    };

    [Fact]
    public void ANewPlayerPlaysTheFirstCombatByTouchesFromItsIntroThroughItsLessonsToItsEndWindowAndTheCityWhereTheNextStartBoots()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        var told = new List<string>();
        foreach (string line in Playthrough)
            Program.Command(line, told.Add);

        string[] shown =
        {
            "  text  NewCombatHud/dialog/text: \"Your first fight in the arena. The crowd is waiting.\"",
            "  text  TutorialCombatPanel/Text: \"You are hurt. Touch the heal skill.\"",
            "  text  TutorialCombatPanel/Text: \"Drag from your gladiator to the spearman to attack him.\"",
            "  text  TutorialCombatPanel/Text: \"Your gladiator moves on his own. Touch to continue.\"",
            "  text  TutorialCombatPanel/Text: \"Touch the strike skill.\"",
            "  text  NewCombatHud/introEndsLogo/introSentence: \"Victory! The crowd cheers for you.\"",
        };
        Assert.Equal(shown, told.FindAll(line => System.Array.IndexOf(shown, line) >= 0));
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
        // The next start boots from the save to the city.
        Engine.NextStart();
        FSM.FSMState reached = Program.Boot(_ => { });
        Assert.Same(GameFSM.Instance.cityState, reached);
    }
}
