/*
 * Builds a two-round match between "me" and "rival" and checks how MatchResult merges each
 * fighter's results across rounds for one user. It also checks that the match winner and loser map
 * to the snapshot's player and enemy, and that rounds are looked up by index. Round sets one
 * round's winner and loser and files each side's fighter result under the side that matches the
 * round's outcome.
 */
using System.Collections.Generic;
using Xunit;

public class MatchResultTests
{
    static MatchResult.UserInfo Me = new MatchResult.UserInfo { id = "me", name = "Me" };
    static MatchResult.UserInfo Rival = new MatchResult.UserInfo { id = "rival", name = "Rival" };

    static MatchResult.RoundResult Round(int index, bool iWon, MatchResult.FighterResult mine, MatchResult.FighterResult theirs)
    {
        var round = new MatchResult.RoundResult
        {
            roundIndex = index,
            winner = iWon ? Me : Rival,
            loser = iWon ? Rival : Me,
            winnerFightersResults = new Dictionary<string, MatchResult.FighterResult>(),
            loserFighterResults = new Dictionary<string, MatchResult.FighterResult>(),
        };
        // The second argument tells whether the result belongs to the round's winner: mine goes to
        // the winner side when iWon, and theirs to the other side.
        round.AddFighterResults(mine, iWon);
        round.AddFighterResults(theirs, !iWon);
        return round;
    }

    [Fact]
    public void RoundsOfAMatchAddUpPerFighterOnTheSideTheUserPlayed()
    {
        var result = new MatchResult
        {
            winner = Me,
            loser = Rival,
            matchSnapshot = new MatchSnapshot(),
            roundResults = new List<MatchResult.RoundResult>
            {
                Round(0, true,
                    new MatchResult.FighterResult("hero") { xp = 30, level = 3, xpGainReason = MatchResult.FighterResult.XpGainReason.LevelClamped },
                    new MatchResult.FighterResult("brute") { xp = 5, level = 2 }),
                Round(1, false,
                    new MatchResult.FighterResult("hero") { xp = 12, level = 2, normalizedHealth = 0.25f },
                    new MatchResult.FighterResult("brute") { xp = 40, level = 4 }),
            },
        };
        result.matchSnapshot.playerInfo = new MatchSnapshot.MatchPlayerInfo { id = "me" };
        result.matchSnapshot.enemyInfo = new MatchSnapshot.MatchPlayerInfo { id = "rival" };

        // The hero's xp adds up across rounds, 30 + 12 = 42. Its level stays at round 0's 3 rather
        // than round 1's 2. Its health comes from round 1's 0.25, which round 0 never set. The
        // LevelClamped reason from round 0 is kept over round 1's default.
        var hero = result.GetMergeRoundsFighterResults("me")["hero"];
        Assert.Equal(42, hero.xp);
        Assert.Equal(3, hero.level);
        Assert.Equal(0.25f, hero.normalizedHealth);
        Assert.Equal(MatchResult.FighterResult.XpGainReason.LevelClamped, hero.xpGainReason);
        // The rival lost round 0 and won round 1, and its brute's xp still adds up: 5 + 40 = 45.
        Assert.Equal(45, result.GetMergeRoundsFighterResults("rival")["brute"].xp);

        // The attacker (the snapshot's player) won the match: its first round shows the attacker its own fighters.
        Assert.Same(result.matchSnapshot.playerInfo, result.GetWinnerInfo());
        Assert.Same(result.matchSnapshot.enemyInfo, result.GetLoserInfo());
        Assert.True(result.GetAttackerFighterResults(0).ContainsKey("hero"));
        Assert.True(result.GetDefenderFighterResults(0).ContainsKey("brute"));
        // A round past the last reads the last one.
        Assert.Same(result.roundResults[1], result.GetRoundResult(5));
    }
}
