using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClansTests
{
    static EloConfiguration Elo()
    {
        return new EloConfiguration
        {
            m_useElo = true,
            m_eloForWinWhenInPositiveElo = 20,
            m_eloForWinWhenInNegativeElo = -40,
            m_eloForLossWhenPositiveElo = -25,
            m_eloForLossWhenNegativeElo = 10,
            m_eloForPurchase = -60,
            m_eloForReturn = -30,
        };
    }

    // A match result moves the rating by the step for the sign of the current Elo (zero counts as positive,
    // the configured sign of the step does not matter); a purchase or a return drops it to a floor only from above.
    [Theory]
    [InlineData(EloModifierType.Win, 100, 120)]
    [InlineData(EloModifierType.Win, 0, 20)]
    [InlineData(EloModifierType.Win, -100, -60)]
    [InlineData(EloModifierType.Loss, 100, 75)]
    [InlineData(EloModifierType.Loss, -100, -110)]
    [InlineData(EloModifierType.Purchase, 10, -60)]
    [InlineData(EloModifierType.WelcomeBack, 50, -30)]
    public void MatchResultsMoveTheEloByTheStepForItsSign(EloModifierType change, int elo, int expected)
    {
        Assert.Equal(expected, Elo().ModifyElo(change, elo));
    }

    static LeagueEvent League()
    {
        LeagueEvent league = ScriptableObject.CreateInstance<LeagueEvent>();
        league.divisions = new[]
        {
            new LeagueEvent.DivisionInfo { fameToFallDivision = -1, fameToAscendDivision = 100 },
            new LeagueEvent.DivisionInfo { fameToFallDivision = 80, fameToAscendDivision = 300 },
            new LeagueEvent.DivisionInfo { fameToFallDivision = 250, fameToAscendDivision = 600 },
        };
        return league;
    }

    // After a match the player's fame moves them up or down one or several divisions, never past either end.
    [Theory]
    [InlineData(150, 0, 1)]
    [InlineData(700, 0, 2)]
    [InlineData(200, 2, 1)]
    [InlineData(50, 2, 0)]
    [InlineData(-50, 0, 0)]
    [InlineData(5000, 2, 2)]
    [InlineData(200, 1, 1)]
    public void FameMovesThePlayerBetweenDivisions(int fame, int division, int expected)
    {
        LeagueEvent league = League();
        int next;
        league.CheckDivisionChange(fame, division, out next);
        Assert.Equal(expected, next);
    }

    // The division bar shows how far the fame stands from the fall to the ascend threshold; a saved division
    // past the last one reads as the last.
    [Fact]
    public void ProgressInsideADivisionRunsFromItsFallToItsAscendFame()
    {
        LeagueEvent league = League();
        LeagueEvent.DivisionInfo division = league.GetDivisionInfoAtIndex(1);
        Assert.Equal(0f, division.GetDivisionProgress(80));
        Assert.Equal(0.5f, division.GetDivisionProgress(190), 3);
        Assert.Equal(1f, division.GetDivisionProgress(400));
        Assert.Same(league.divisions[2], league.GetDivisionInfoAtIndex(7));
    }

    static ClanMember Member(string id, ClanRole role, int fame, bool quarantine = false)
    {
        return new ClanMember(id, id, true, role, fame, 1, 1000, 0, 0f, quarantine);
    }

    // When the clan master leaves, the highest role takes over; a member whose quarantine differs from the
    // master's is passed over while anyone else can lead; a clan of one has no successor.
    [Fact]
    public void TheHighestRankedMemberSucceedsTheClanMaster()
    {
        var clan = new Clan();
        clan.members = new List<ClanMember>
        {
            Member("master", ClanRole.ClanMaster, 500),
            Member("general", ClanRole.General, 100),
            Member("regular", ClanRole.Regular, 90),
            Member("cheat", ClanRole.CoChairman, 900, true),
        };
        Assert.Equal("general", Clan.GetNextClanMasterID(clan));
        // Fame ranks members of one role only: a plain member of more fame does not pass the general.
        clan.members[2] = Member("regular", ClanRole.Regular, 150);
        Assert.Equal("general", Clan.GetNextClanMasterID(clan));

        clan.members.RemoveRange(1, 2);
        Assert.Equal("cheat", Clan.GetNextClanMasterID(clan));

        clan.members.RemoveAt(1);
        Assert.Null(Clan.GetNextClanMasterID(clan));
    }

    static RectTransform Rect(string _name, Transform _parent, float _width, float _height)
    {
        RectTransform rect = new GameObject(_name, typeof(RectTransform)).GetComponent<RectTransform>();
        rect.SetParent(_parent);
        rect.sizeDelta = new Vector2(_width, _height);
        return rect;
    }

    // The clan chat's scroller as a chat panel holds it, started: a vertical list of _messages rows 100 high and 10
    // apart in a viewport 400 high, two rows drawn beyond it on each side, on a canvas drawn without a camera.
    static UIScrollRect ChatScroller(int _messages, bool _short = false)
    {
        Engine.Fresh();
        Transform canvas = new GameObject("chatHud", typeof(RectTransform)).AddComponent<Canvas>().transform;
        RectTransform viewport = Rect("scrollRect", canvas, 400f, 400f);
        RectTransform content = Rect("content", viewport, 400f, 400f);
        content.gameObject.AddComponent<CanvasGroup>();
        UIScrollRect scroller = viewport.gameObject.AddComponent<UIScrollRect>();
        scroller.SetComponents(new UIScrollRect.ScrollerComponentsBlock { m_viewport = viewport, m_maskRect = viewport, m_content = content });
        var advanced = new UIScrollRect.ScrollerAdvancedBlock { m_itemBuffer = 2, m_selectedIndex = -1, m_useShortBehaviour = _short,
            m_autoscroll = new UIScrollRect.AutoscrollBlock { m_autoscrollForce = 5000f, m_autoscrollNearLimit = 100f, m_autoscrollNearDamping = 0.5f } };
        Engine.Set(scroller, "m_advanced", advanced);
        Engine.Set(scroller, "m_type", UIScrollRect.ScrollerType.Vertical);
        Engine.Set(scroller, "m_spacing", 10f);
        scroller.SetNumberOfItems(_messages);
        scroller.ItemTemplate = Rect("message", content, 400f, 100f).gameObject.AddComponent<UIScrollerItem>();
        EngineLoop.RunFrames(1);
        return scroller;
    }

    // The chat pads its messages to the scroller's rows: the viewport's 400 over a row and its spacing on both sides
    // (round(400 / 120) = 3), and two more on each side.
    [Fact]
    public void TheChatsScrollerMakesTheRowsThatFillItsViewportAndItsBuffer()
    {
        Assert.Equal(3 + 4, ChatScroller(20).ItemObjCount);
    }

    // The chat's down button scrolls the list to a message below, on a canvas drawn without a camera too.
    [Fact]
    public void TheChatsScrollerScrollsToAMessageBelowOnACanvasWithoutACamera()
    {
        UIScrollRect scroller = ChatScroller(20);
        CanvasGroup rows = scroller.Content.GetComponent<CanvasGroup>();
        scroller.AutoScroll(12);
        // The rows take touches again once the scroll has ended.
        Assert.True(EngineLoop.RunFrames(300, () => rows.blocksRaycasts && scroller.MinIndexDrawn <= 12 && scroller.MaxIndexDrawn >= 12));
    }

    // A list shorter than the rows stands still, its rows one under the other from the top.
    [Fact]
    public void AShortChatListsItsMessagesOneUnderTheOther()
    {
        var rows = new SortedDictionary<int, float>();
        foreach (UIScrollerItem row in ChatScroller(2, true).Content.GetComponentsInChildren<UIScrollerItem>())
            rows.Add(row.Index, row.RectTransform.anchoredPosition.y);
        Assert.Equal(new[] { 0f, -110f }, rows.Values);
    }
}
