/*
 * Drives the game by typed commands through a new player's first combat, then pokes its combat
 * objects directly. Every test starts with Engine.Fresh before Program.Boot, so each works on a
 * new game; Engine.NextStart comes before a second boot that reads the save. Shows runs a command
 * list and checks that the expected lines appeared in order. InTheFight types the playthrough's
 * first five commands to reach the fight, and the later tests use the CombatManager it returns.
 */
using System.Linq;
using System.Collections.Generic;
using Xunit;

public class FirstCombatTests
{
    // The README's example: a new player's touches through the first combat's intro, lessons and end window.
    internal static readonly string[] Playthrough =
    {
        "wait 5", "screen", "tap", "wait 5", "tap", "wait 10", "screen",
        "tap rebornButton", "tap Gladiator Marcus Varro", "screen",
        "drag \"Gladiator Marcus Varro\" \"Gladiator Intro Spear\"", "wait 20", "screen",
        "tap", "wait 2", "tap Gladiator Intro Hulk", "wait 10", "screen",
        "tap rebornButton", "tap Gladiator Intro Paladina", "wait 5", "screen",
        "tap", "wait 2",
    };

    /// <summary>Types _lines and checks that the program told each line of _shown, one after another.</summary>
    internal static void Shows(IEnumerable<string> _lines, params string[] _shown)
    {
        var told = new List<string>();
        foreach (string line in _lines)
            Program.Command(line, told.Add);
        // Each in turn, after the one before (a line may be told again elsewhere).
        int found = 0;
        // Matches _shown as an ordered subsequence of told: with told a, x, b, a and _shown b, a,
        // b matches at the third line and a at the fourth, so found is 2.
        foreach (string line in told)
            if (found < _shown.Length && line == _shown[found])
                found++;
        // Comparing _shown with its own matched prefix passes only when found reaches its length;
        // on failure, the message shows the first line that never came.
        Assert.Equal(_shown, _shown.Take(found).ToArray());
    }

    /// <summary>A new player's first combat past its intro: the gladiator against the three enemies left, its first lesson on.</summary>
    static CombatManager InTheFight()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        // The first five commands end on the second tap, before the playthrough's "wait 10".
        NewPlayer.Type(Playthrough.Take(5).ToArray());
        return CombatManager.Instance;
    }

    [Fact]
    public void ANewPlayerPlaysTheFirstCombatByTouchesFromItsIntroThroughItsLessonsToItsEndWindowAndTheCityWhereTheNextStartBoots()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        Shows(Playthrough,
            "  text  NewCombatHud/dialog/text: \"Your first fight in the arena. The crowd is waiting.\"",
            "  text  TutorialCombatPanel/Text: \"You are hurt. Touch the heal skill.\"",
            "  text  TutorialCombatPanel/Text: \"Drag from your gladiator to the spearman to attack him.\"",
            "  text  TutorialCombatPanel/Text: \"Your gladiator moves on his own. Touch to continue.\"",
            "  text  TutorialCombatPanel/Text: \"Touch the strike skill.\"",
            "  text  NewCombatHud/introEndsLogo/introSentence: \"Victory! The crowd cheers for you.\"");
        // The whole playthrough must leave the state machine in the city state, not in a combat
        // state.
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
        // The next start boots from the save to the city.
        Engine.NextStart();
        // Boot returns the state it reached, so the save alone must lead to the city.
        FSM.FSMState reached = Program.Boot(_ => { });
        Assert.Same(GameFSM.Instance.cityState, reached);
    }

    [Fact]
    public void AMoveWithNoPathLeavesTheFightersCellFree()
    {
        CombatManager combat = InTheFight();
        AbstractFighter gladiator = combat.GetFighters(true)[0];
        // The move's target is the gladiator's own point, so there is no path to walk; Flee is set
        // to false.
        var move = ActionController.CreateNewActionController<MovementActionController>(gladiator.movingState.defaultMovementSkill, 0,
            gladiator, gladiator, gladiator.GetPoint().Position3D(), new System.Collections.Hashtable { { "Flee", false } });
        move.StartExecutingAction(null);
        // With no path the action finishes at once, and the cell it would have reserved must be
        // left unreserved.
        Assert.True(move.HasFinished());
        Assert.Null(combat.Grid.GetCell(gladiator.GetPoint()).WhoHasReserved());
    }

    [Fact]
    public void AnAreaPassiveOfReachOneReachesEveryAllyBesideItsHolder()
    {
        CombatManager combat = InTheFight();
        AbstractFighter spear = combat.GetFighters(false).Single(f => f.name == "Gladiator Intro Spear");
        AbstractFighter paladina = combat.GetFighters(false).Single(f => f.name == "Gladiator Intro Paladina");
        // Puts Paladina one hex from the Spear, inside a reach of one.
        paladina.MyTransform.position = (spear.GetPoint() + new Settworks.Hexagons.HexCoord(0, 1)).Position3D();
        var skill = UnityEngine.ScriptableObject.CreateInstance<PassiveSkillSO>();
        skill.skillTarget = SkillTarget.SOME_ALLY;
        // A single level of reach 1; the empty modifier arrays let it apply without changing
        // damage or stats.
        skill.levels = new[] { new SkillScriptableObject.SkillLevel { reach = 1,
            action = new ActionController.SerializableAction { actionControllerResourcesPath = "Fighters/Actions/Passive" },
            damageModifiers = new DamageCondition.DamageConditionSerializable[0], statsModifiers = new FighterStatModifierSO.SerializableFighterStatModifier[0] } };
        var reached = new List<AbstractFighter>();
        // Records every target the passive lands on, so extra or missing targets show up.
        combat.SkillsManager.OnPassiveSkillApplied += (_skill, _action, _executer, _target, _positive, _effect) => reached.Add(_target);

        PassiveAreaActionHelper.CreatePassiveAreaActionHelper(spear, skill, 0);
        // Sorted with the holder first; the holder itself counts as reached, and farther fighters
        // must not be.
        Assert.Equal(new[] { spear, paladina }, reached.OrderBy(f => f.name == "Gladiator Intro Spear" ? 0 : 1));
    }

    [Fact]
    public void AnEnemyKilledForcesTheDefendingSidesCountdownsOnlyWhetherThePlayerAttacksOrDefends()
    {
        CombatManager combat = InTheFight();
        SkillsAIDirector director = combat.skillsAIDirector;
        // The same check runs once with the player attacking and once with the player defending.
        foreach (bool playerIsAttacker in new[] { true, false })
        {
            // The next round's start.
            director.StopAllAndReset();
            director.Initialize(combat.BaseMatch, combat, 0f, 0f, playerIsAttacker);
            // A million damage kills the first living enemy outright.
            combat.GetFighters(false).First(f => !f.IsDead()).MyLifeModule.DoDamage(1e6f);
            Assert.Empty(director.GetTriggerDates(playerIsAttacker));
            // Only the other side's OnStepStart countdown is forced, to -1.
            Assert.Equal(-1, director.GetTriggerDates(!playerIsAttacker)[SkillAIEvaluationTrigger.OnStepStart]);
        }
    }

    [Fact]
    public void AMoveAfterTheSkillsAIStoppedIsNotEvaluated()
    {
        CombatManager combat = InTheFight();
        // A round started and then the last death's stop.
        combat.skillsAIDirector.StopAllAndReset();
        // Stop, Initialize, Stop repeats a round's start followed by the stop on the last death.
        combat.skillsAIDirector.Initialize(combat.BaseMatch, combat, 0f, 0f, true);
        combat.skillsAIDirector.StopAllAndReset();
        // The move comes after the stop, so it must add no trigger dates for either side.
        combat.GetFighters(true)[0].ChangeStatusToMoving(new Settworks.Hexagons.HexCoord(1, 0));
        Assert.Empty(combat.skillsAIDirector.GetTriggerDates(true));
        Assert.Empty(combat.skillsAIDirector.GetTriggerDates(false));
    }

    [Fact]
    public void TheHammersAIWeighsALoneWoundedTargetByItsHealth()
    {
        CombatManager combat = InTheFight();
        AbstractFighter gladiator = combat.GetFighters(true)[0];
        AbstractFighter hulk = combat.GetFighters(false).Single(f => f.name == "Gladiator Intro Hulk");
        // The Hulk is left at a tenth of its life.
        hulk.MyLifeModule.SetLifeProgress(0.1f);
        var hammer = new UnityEngine.GameObject("hammer").AddComponent<ThorHammerThrowActionController>();
        // The bare controller is given nulls for the other arguments; at a tenth of its life the
        // Hulk weighs 1.
        Assert.Equal(1, hammer.EvaluateWeightForAI(gladiator, hulk, null, UnityEngine.Vector3.zero, null, SkillAIEvaluationTrigger.OnStepStart));
    }
}
