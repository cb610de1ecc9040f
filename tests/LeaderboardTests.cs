/*
 * Drives the leaderboard handler through the game's own start-up, with the server clock pinned by
 * At. Scores are added and then checked in the save store and on the test server. The server's
 * record is merged back into the handler, and the top and own-league boards are fetched, cached,
 * timed out and re-ranked. A closed week pays its medals, and the local board is built from
 * rivals. Each test begins with StartBoard, which fixes the clock two days after that week's
 * Monday, and reads results through the save store, the server's record for the player's code, or
 * the callbacks the handler raises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    /// <summary>
    /// Read again on every use, so after a reset or relaunch a test always reaches the instance of
    /// the current launch.
    /// </summary>
    static FakeLeaderboardHandler Board { get { return FakeLeaderboardHandler.Instance; } }
    /// <summary>
    /// The player's account code, the key under which the test server files this player's record,
    /// as in GameServer.Find(Me).
    /// </summary>
    static int Me { get { return AccountManager.Instance.Code; } }

    /// <summary>The game's clock and the server's at a UTC time.</summary>
    static void At(int year, int month, int day, int hour = 12, int second = 0)
    {
        // The hour is whole and the seconds are added afterwards, so At(2026, 12, 16, 12, 61)
        // lands at 12:01:01 UTC, 61 seconds after the default noon.
        var now = new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Utc).AddSeconds(second);
        // The lambda returns one fixed value, so the server clock stays frozen until At or a
        // direct assignment to UtcNow replaces it.
        GameServer.UtcNow = () => now;
    }

    static void StartBoard()
    {
        // Noon UTC on 2026-12-16; the week holding it begins on Monday 2026-12-14, as the reward
        // test below asserts.
        At(2026, 12, 16);
        StartGame();
        var board = Board;
        // One frame on top of the one StartGame already ran, before any test action.
        Frames(1);
    }

    [Fact]
    public void WeeklyScoresAddUpAreSavedAndReachTheServer()
    {
        StartBoard();
        // Scores for a mode add up: 30 + 12 = 42 is the total checked on the board, under the save
        // key and on the server, while Protect and Event get one call each.
        Board.UpdateBombardingUserScore(30);
        Board.UpdateBombardingUserScore(12);
        Board.UpdateProtectUserScore(5);
        Board.UpdateEventUserScore(8);

        Assert.Equal(42, Board.GetUserLeaderboardScore(LeaderboardKind.Bombarding).score);
        // The same running total is written under the mode's top-league key in the save store.
        Assert.Equal(42, SaveLoadHandler.Load<int>(GameDataInfo.KEY_BOMBARDING_TOP_LEAGUE_SCORE));
        // The saved per-mode record keeps the week's added score in deltaScore.
        Assert.Equal(42, SaveLoadHandler.Load<FakeLeaderboardHandler.UserLeaderboardScore>("KeyUserBombardingScore").deltaScore);
        var held = GameServer.Find(Me).scores;
        // The server keeps one score per LeaderboardType, indexed by its int value; the three are
        // read here in the order Bombarding, Protect, Event.
        Assert.Equal(new[] { 42, 5, 8 }, new[] { held[(int)LeaderboardType.Bombarding], held[(int)LeaderboardType.Protect], held[(int)LeaderboardType.Event] });
    }

    [Fact]
    public void TheServersRecordIsTakenInUnderEachModesOwnKeys()
    {
        StartBoard();
        // The local Protect score is 9, but the server's copy is overwritten with 15, so only a
        // pull from the server can produce the 15 asserted below.
        Board.UpdateProtectUserScore(9);
        var record = GameServer.Find(Me);
        record.scores[(int)LeaderboardType.Protect] = 15;
        // A pending Event reward makes the handler raise OnHasReward, and the handler set below
        // notes which Monday the board held at that moment.
        record.pendingRewards.Add(new GameServer.RewardRow { rank = 3, type = (int)LeaderboardType.Event, gem = 50 });
        var mondayAtReward = default(DateTime);
        Board.OnHasReward = list => mondayAtReward = Board.CurrentMondayOfWeek;
        // Medals are set per mode on the server; Event gets none, so its saved silver count stays
        // 0.
        record.medals[(int)LeaderboardType.Bombarding] = new GameServer.Medals { gold = 2 };
        record.medals[(int)LeaderboardType.Protect] = new GameServer.Medals { silver = 3 };

        Board.CheckYourLeagueReward();

        Assert.Equal(15, Board.ProtectTopLeagueScore);
        Assert.Equal(15, SaveLoadHandler.Load<int>(GameDataInfo.KEY_PROTECT_TOP_LEAGUE_SCORE));
        Assert.Equal(15, Board.GetUserLeaderboardScore(LeaderboardKind.Protect).score);
        Assert.Equal(2, SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Bombarding").numberOfGoldAchievement);
        Assert.Equal(3, SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Protect").numberOfSilverAchievement);
        Assert.Equal(0, SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Event").numberOfSilverAchievement);
        // CurrentMondayOfWeek is compared as local time converted from midnight UTC of 2026-12-14,
        // while the saved LastMondayOpenGame is compared by date only.
        Assert.Equal(new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), mondayAtReward);
        Assert.Equal(new DateTime(2026, 12, 14), SaveLoadHandler.Load<DateTime>("LastMondayOpenGame").Date);
        // Once this week's Monday has been saved, the week no longer counts as opened for the
        // first time.
        Assert.False(Board.IsFirsTimeOpenThisWeek());

        // A record taken in with no reward to pay is saved under its own mode's key as well.
        Board.SetProtectAchievement(new AchievementInfoServer { bronze = 4 });
        // Event's gold of 1 lands under Event's key, while Bombarding keeps the 2 set earlier, so
        // each setter writes only its own mode.
        Board.SetEventAchievement(new AchievementInfoServer { gold = 1 });
        Assert.Equal((2, 4, 1), (SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Bombarding").numberOfGoldAchievement,
            SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Protect").numberOfBronzeAchievement, SaveLoadHandler.Load<AchievementInfo>("UserLeaderboardReward_Event").numberOfGoldAchievement));
    }

    [Fact]
    public void TopLeagueComesFromTheServerThenFromTheCacheAndTimesOut()
    {
        StartBoard();
        // Rival code 1 has 50 on the server against the player's 20, so the player first ranks 2nd
        // of 2, listed after the rival.
        GameServer.UpdateLeagueScore(1, (int)LeaderboardType.Bombarding, 50);
        Board.UpdateBombardingUserScore(20);
        var got = new List<Tuple<int, List<FakeUserLeaderboardInfo>>>();
        int fails = 0;
        Board.OnGotTopLeague = (kind, rank, rows) => got.Add(Tuple.Create(rank, rows));
        Board.OnGetTopLeagueFail = kind => fails++;

        Board.OpenTopLeague(LeaderboardKind.Bombarding);
        Assert.Equal(2, got.Single().Item1);
        Assert.Equal(new[] { false, true }, got[0].Item2.Select(r => r.isUser));
        // The rival drops to 10 on the server, but the next open falls inside the cache window and
        // must still show 50.
        GameServer.UpdateLeagueScore(1, (int)LeaderboardType.Bombarding, 10);

        Board.OpenTopLeague(LeaderboardKind.Bombarding);
        // The cached answer does not arrive within the call; it arrives one frame later.
        Assert.Single(got);
        Frames(1);
        Assert.Equal(50, got[1].Item2[0].score);
        Host.Run(6f);
        // Six seconds of running raise no failure for requests that were answered.
        Assert.Equal(0, fails);
        // 61 seconds past noon is outside the 60 s window, so the third open asks the server again
        // and sees the new 10.
        At(2026, 12, 16, 12, 61);

        Board.OpenTopLeague(LeaderboardKind.Bombarding);
        var moved = got[2].Item2.Single(r => r.isUser);
        // The player's 20 now beats the rival's 10: the player goes from rank 2 to rank 1, Up by
        // 1, and the rival goes from 1 to 2, Down by 1.
        Assert.Equal(new object[] { 1, RankMovementState.Up, 1 }, new object[] { moved.leaderboardRank, moved.rankState, moved.offset });
        var rival = got[2].Item2.Single(r => !r.isUser);
        Assert.Equal(new object[] { 2, RankMovementState.Down, 1 }, new object[] { rival.leaderboardRank, rival.rankState, rival.offset });

        // Another day asks the server again even within 60 s: the answer comes at once.
        var midnight = new DateTime(2026, 12, 17, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
        GameServer.UtcNow = () => midnight.AddSeconds(-10);
        Board.OpenTopLeague(LeaderboardKind.Bombarding);
        GameServer.UtcNow = () => midnight.AddSeconds(10);
        Board.OpenTopLeague(LeaderboardKind.Bombarding);
        // Five answers in all: the first open, the cached open, the open at 61 s, and the two on
        // either side of local midnight.
        Assert.Equal(5, got.Count);

        // Steal gets no answer in this setup, so within 5.1 s of running the fail callback fires
        // once.
        Board.OpenTopLeague(LeaderboardKind.Steal);
        Host.Run(5.1f);
        Assert.Equal(1, fails);
    }

    [Fact]
    public void YourLeagueIsSortedCachedAndGivesThePlayersRank()
    {
        StartBoard();
        // The Event scores are the player 5, rival 7 with 40 and rival 8 with 30, so the ranks
        // come back as 1, 2, 3 with the player last.
        Board.UpdateEventUserScore(5);
        GameServer.UpdateLeagueScore(7, (int)LeaderboardType.Event, 40);
        GameServer.UpdateLeagueScore(8, (int)LeaderboardType.Event, 30);
        List<FakeUserLeaderboardInfo> got = null;
        Board.OnGotYourLeague = (kind, rows) => got = rows;

        Board.OpenYourLeague(LeaderboardKind.Event);

        Assert.Equal(new[] { 1, 2, 3 }, got.Select(r => r.leaderboardRank));
        // Item1 of the returned tuple is the player's rank, here 3.
        Assert.Equal(3, Board.GetRankOfUserInLeaderboard(LeaderboardKind.Event).Item1);
        // The rows arrive with ranks 3, 1, 2; the callback receives codes 7, 8, Me, which agrees
        // with both the ranks and the scores.
        var data = new List<LeaderData> { Row(3, 10, Me), Row(1, 90, 7), Row(2, 50, 8) };
        Board.ConvertYourLeague(LeaderboardType.Event, data);
        Assert.Equal(new[] { 7, 8, Me }, got.Select(r => r.code));

        int fails = 0;
        Board.OnGetYourLeagueFail = kind => fails++;
        got = null;
        // A second open of the same mode answers from the cache, one frame later rather than
        // inside the call.
        Board.OpenYourLeague(LeaderboardKind.Event);
        Assert.Null(got);
        Frames(1);
        Assert.Equal(new[] { 7, 8, Me }, got.Select(r => r.code));
        // Clearing GameServer's private static OnYourLeague through reflection leaves the Protect
        // request without a reply, so it has to time out.
        typeof(GameServer).GetField("OnYourLeague", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Board.OpenYourLeague(LeaderboardKind.Protect);
        Host.Run(4.9f);
        // No failure at 4.9 s and one after another 0.2 s, so the timeout falls between 4.9 and
        // 5.1 seconds.
        Assert.Equal(0, fails);
        Host.Run(0.2f);
        Assert.Equal(1, fails);
    }

    /// <summary>
    /// Builds a server row for ConvertYourLeague with the given rank, score and code, and four
    /// empty slot entries.
    /// </summary>
    static LeaderData Row(int rank, int score, int code)
    {
        var row = new LeaderData { rank = rank, score = score, code = code };
        for (int i = 0; i < 4; i++) row.slots.Add(new SlotInfoServer());
        return row;
    }

    [Fact]
    public void AClosedWeekPaysGemsByMedalAndTellsTheServer()
    {
        StartBoard();
        for (int i = 0; i < 6; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        Board.UpdateBombardingUserScore(70);
        // Rival 2's 90 beats the player's 70 in Bombarding, giving silver, while the player's 3 in
        // Protect is met by no rival, giving gold.
        GameServer.UpdateLeagueScore(2, (int)LeaderboardType.Bombarding, 90);
        Board.UpdateProtectUserScore(3);
        // 2026-12-22 lies in the following week, so the week of 2026-12-14 is closed and its
        // rewards are due.
        At(2026, 12, 22);
        Assert.True(Board.IsShowPopupOpenLeaderboard());
        List<Tuple<LeaderboardKind, LeaderboardMedal>> medals = null;
        Board.OnHasReward = list => medals = list;

        Board.CheckYourLeagueReward();

        // The wallet holds the sum of the two medals' gem payouts, 75 + 100.
        Assert.Equal(75 + 100, GameUnitWrapper.Instance.Gem);
        Assert.Contains(Tuple.Create(LeaderboardKind.Bombarding, LeaderboardMedal.Silver), medals);
        Assert.Contains(Tuple.Create(LeaderboardKind.Protect, LeaderboardMedal.Gold), medals);
        Assert.Equal(1, Board.BombardingAchievement.numberOfSilverAchievement);
        Assert.Equal(1, GameServer.Find(Me).medals[(int)LeaderboardType.Protect].gold);
        Assert.Empty(GameServer.Find(Me).pendingRewards);
        // The closed week is reported to the server, the pending rewards are emptied, and the new
        // week's local score starts again at 0.
        Assert.Equal(0, Board.GetUserLeaderboardScore(LeaderboardKind.Bombarding).score);
        Assert.False(Board.IsShowPopupOpenLeaderboard());
        // The end date is 2026-12-28, seven days after Monday 2026-12-21, which begins the week
        // holding 2026-12-22.
        Assert.Equal(new DateTime(2026, 12, 28), Board.GetEndDate());
    }

    [Fact]
    public void TemporaryMedalsArePaidInGems()
    {
        StartBoard();
        Board.BombardingAchievement.tempNumberOfGoldAchievement = 2;
        Board.BombardingAchievement.tempNumberOfBronzeAchievement = 1;

        // Two temporary golds and one temporary bronze are paid as 250 gems in all, and the golds
        // move into the permanent count.
        Board.ClaimReward();

        Assert.Equal(250, GameUnitWrapper.Instance.Gem);
        Assert.Equal(2, Board.BombardingAchievement.numberOfGoldAchievement);
    }

    [Fact]
    public void LocalBoardHasRivalsAroundThePlayerAndRanksTiesTogether()
    {
        StartBoard();
        // Calls AddRank MAX_FAKE_USER_RANK - 1 times before the board is built.
        for (int i = 1; i < GameDataInfo.MAX_FAKE_USER_RANK; i++) UserInfoHandler.Instance.UserInfo.AddRank();
        Board.UpdateBombardingUserScore(10);

        var board = Board.GetNewLeaderboard(LeaderboardKind.Bombarding);

        // 20 rows: 5 higher, 9 equal and 5 lower rivals, plus the player in last place.
        Assert.Equal(20, board.listLeaderboard.Count);
        Assert.Equal(new[] { 5, 9, 5 }, new[] { FakeUserLeaderboardInfo.UserTypeCompareUser.Higher, FakeUserLeaderboardInfo.UserTypeCompareUser.Equal, FakeUserLeaderboardInfo.UserTypeCompareUser.Lower }
            .Select(t => board.listLeaderboard.Count(r => !r.isUser && r.typeCompare == t)));
        Assert.True(board.listLeaderboard.Last().isUser);
        // Building a new board resets the player's Bombarding score to 0, although 10 was added
        // just before.
        Assert.Equal(0, Board.GetUserLeaderboardScore(LeaderboardKind.Bombarding).score);
        // The first 14 rows carry pilot rank 11 and the next five carry 9 or 10.
        Assert.All(board.listLeaderboard.Take(14), r => Assert.Equal(11, r.pilotRank));
        Assert.All(board.listLeaderboard.Skip(14).Take(5), r => Assert.InRange(r.pilotRank, 9, 10));
        Assert.All(board.listLeaderboard.Take(19), r => Assert.Contains(LeaderboardFakeUserDataSheet.GetDictionary().Values, u => (u.name, u.sex, u.country) == (r.name, r.sex, r.country)));

        var scores = new[] { 40, 50, 30, 40 };
        var ranked = new FakeUserLeaderboardAndDate();
        foreach (var s in scores) ranked.listLeaderboard.Add(new FakeUserLeaderboardInfo { score = s, leaderboardRank = 4 });
        // Ties share a rank and the next rank is skipped: 40, 50, 30, 40 sort to 50, 40, 40, 30
        // and rank 1, 2, 2, 4. Every row started at rank 4, so the top row's move from 4 to 1 is
        // Up.
        ranked.SortLeaderboard();
        Assert.Equal(new[] { 1, 2, 2, 4 }, ranked.listLeaderboard.Select(r => r.leaderboardRank));
        Assert.Equal(RankMovementState.Up, ranked.listLeaderboard[0].rankState);
    }
}
