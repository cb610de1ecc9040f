// Stand-in for the game's online server: an in-process store that keeps what the game sends (logs, weekly league scores by account code) and answers league and reward requests from it.
// Not a game type: the game's messages (src/OSNet) hand their data here, and the game's reply handlers subscribe to the On* events, which are raised at once with plain data.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameServer
{
    /// <summary>Players are put in leagues of this many, in the order the server first hears of them.</summary>
    public const int LeagueSize = 20;
    /// <summary>The top league answer holds at most this many rows.</summary>
    public const int TopLeagueSize = 50;
    /// <summary>Gems paid for rank 1, 2 and 3 in a league at the end of a week.</summary>
    static readonly int[] rewardGems = { 100, 75, 50 };

    /// <summary>The server's clock (UTC), this machine's by default; the game's trusted time (TimeCheatPrevention) reads it. Weeks start on Monday 00:00 UTC. A test may set it to move the game to another date.</summary>
    public static Func<DateTime> UtcNow = () => DateTime.UtcNow;

    /// <summary>Answer to TopLeague: (code of the asker, league type, the asker's rank, rows best first).</summary>
    public static event Action<int, int, int, List<LeagueRow>> OnTopLeague;
    /// <summary>Answer to YourLeague: (code of the asker, league type, rows best first).</summary>
    public static event Action<int, int, List<LeagueRow>> OnYourLeague;
    /// <summary>Answer to CheckYourLeagueReward(false): (code of the asker, the rewards not yet claimed, what the server holds of the asker).</summary>
    public static event Action<int, List<RewardRow>, PlayerState> OnLeagueReward;

    /// <summary>What the server holds of one player: the week it is in, this week's scores and the medals, by league type.</summary>
    public class PlayerState
    {
        public DateTime monday;
        public Dictionary<int, int> scores = new Dictionary<int, int>();
        public Dictionary<int, Medals> medals = new Dictionary<int, Medals>();
    }

    public class Medals
    {
        public int gold, silver, bronze;
    }

    /// <summary>One row of a league answer.</summary>
    public class LeagueRow
    {
        public int code, rank, score, rankChange;
        /// <summary>Medals won so far, by league type.</summary>
        public Dictionary<int, Medals> medals = new Dictionary<int, Medals>();
    }

    /// <summary>A reward for rank 1 to 3 in a league at the end of a week.</summary>
    public class RewardRow
    {
        public int rank, type, gem;
    }

    /// <summary>What the server holds for one account.</summary>
    public class Player
    {
        public int code;
        public readonly List<string> logs = new List<string>();
        /// <summary>This week's total score, by league type.</summary>
        public readonly Dictionary<int, int> scores = new Dictionary<int, int>();
        public readonly Dictionary<int, Medals> medals = new Dictionary<int, Medals>();
        public readonly List<RewardRow> pendingRewards = new List<RewardRow>();
        /// <summary>The rank last sent for each (board, type), to give rankChange.</summary>
        internal readonly Dictionary<(string, int), int> lastRanks = new Dictionary<(string, int), int>();
    }

    static readonly List<Player> players = new List<Player>();
    static DateTime week;

    static GameServer()
    {
        Host.StaticResets += Reset;
    }

    /// <summary>A fresh world gets an empty server on the machine's clock.</summary>
    static void Reset()
    {
        players.Clear();
        week = default(DateTime);
        UtcNow = () => DateTime.UtcNow;
        OnTopLeague = null;
        OnYourLeague = null;
        OnLeagueReward = null;
    }

    /// <summary>The record of an account, or null if the server has never heard of it.</summary>
    public static Player Find(int code)
    {
        return players.FirstOrDefault(p => p.code == code);
    }

    #region requests
    /// <summary>Keeps a log line sent with the player's data.</summary>
    public static void UpdateUser(int code, string log)
    {
        CheckWeek();
        Join(code).logs.Add(log);
    }

    /// <summary>Keeps the player's new weekly total for one league.</summary>
    public static void UpdateLeagueScore(int code, int type, int totalScore)
    {
        CheckWeek();
        Join(code).scores[type] = totalScore;
    }

    /// <summary>Answers with the best players of the week over all leagues and the asker's rank among them.</summary>
    public static void TopLeague(int code, int type)
    {
        CheckWeek();
        Player asker = Join(code);
        List<LeagueRow> ranking = Rank(players, type, "top");
        int myRank = ranking.First(r => r.code == asker.code).rank;
        List<LeagueRow> rows = ranking.Take(TopLeagueSize).ToList();
        Remember(rows, type, "top");
        OnTopLeague?.Invoke(code, type, myRank, rows);
    }

    /// <summary>Answers with every player of the asker's league, best first.</summary>
    public static void YourLeague(int code, int type)
    {
        CheckWeek();
        Player asker = Join(code);
        List<LeagueRow> rows = Rank(LeagueOf(asker), type, "league");
        Remember(rows, type, "league");
        OnYourLeague?.Invoke(code, type, rows);
    }

    /// <summary>
    /// claimed false: answers with the rewards the player has not claimed yet. claimed true: the
    /// player took them, so they become medals and are not sent again.
    /// </summary>
    public static void CheckYourLeagueReward(int code, bool claimed)
    {
        CheckWeek();
        Player player = Join(code);
        if (!claimed)
        {
            var state = new PlayerState { monday = week, scores = new Dictionary<int, int>(player.scores) };
            foreach (var pair in player.medals)
            {
                state.medals[pair.Key] = new Medals { gold = pair.Value.gold, silver = pair.Value.silver, bronze = pair.Value.bronze };
            }
            OnLeagueReward?.Invoke(code, player.pendingRewards.Select(r => new RewardRow { rank = r.rank, type = r.type, gem = r.gem }).ToList(), state);
            return;
        }
        foreach (RewardRow reward in player.pendingRewards)
        {
            Medals medals = MedalsOf(player, reward.type);
            if (reward.rank == 1) medals.gold++;
            else if (reward.rank == 2) medals.silver++;
            else medals.bronze++;
        }
        player.pendingRewards.Clear();
    }
    #endregion

    #region weeks and leagues
    static Player Join(int code)
    {
        Player player = Find(code);
        if (player == null)
        {
            player = new Player { code = code };
            players.Add(player);
        }
        return player;
    }

    static List<Player> LeagueOf(Player player)
    {
        int league = players.IndexOf(player) / LeagueSize;
        return players.Skip(league * LeagueSize).Take(LeagueSize).ToList();
    }

    static Medals MedalsOf(Player player, int type)
    {
        if (!player.medals.TryGetValue(type, out Medals medals))
        {
            medals = new Medals();
            player.medals[type] = medals;
        }
        return medals;
    }

    static DateTime WeekOf(DateTime utc)
    {
        return utc.Date.AddDays(-(((int)utc.DayOfWeek + 6) % 7));
    }

    /// <summary>
    /// When the server's clock has reached a new week, the old week closes: in each league, ranks 1
    /// to 3 with a score above 0 earn a reward, then every score and remembered rank is cleared.
    /// </summary>
    static void CheckWeek()
    {
        DateTime now = WeekOf(UtcNow());
        if (week == default(DateTime))
        {
            week = now;
        }
        if (now == week)
        {
            return;
        }
        week = now;
        List<int> types = players.SelectMany(p => p.scores.Keys).Distinct().ToList();
        for (int league = 0; league * LeagueSize < players.Count; league++)
        {
            List<Player> members = players.Skip(league * LeagueSize).Take(LeagueSize).ToList();
            foreach (int type in types)
            {
                foreach (LeagueRow row in Rank(members, type, "league"))
                {
                    if (row.rank <= rewardGems.Length && row.score > 0)
                    {
                        Find(row.code).pendingRewards.Add(new RewardRow { rank = row.rank, type = type, gem = rewardGems[row.rank - 1] });
                    }
                }
            }
        }
        foreach (Player player in players)
        {
            player.scores.Clear();
            player.lastRanks.Clear();
        }
    }

    /// <summary>Best score first; equal scores share a rank (50, 40, 40, 30 gives 1, 2, 2, 4) and keep league order.</summary>
    static List<LeagueRow> Rank(List<Player> members, int type, string board)
    {
        List<Player> ordered = members.OrderByDescending(p => ScoreOf(p, type)).ToList();
        var rows = new List<LeagueRow>();
        for (int i = 0; i < ordered.Count; i++)
        {
            Player player = ordered[i];
            var row = new LeagueRow { code = player.code, score = ScoreOf(player, type) };
            row.rank = i > 0 && rows[i - 1].score == row.score ? rows[i - 1].rank : i + 1;
            if (player.lastRanks.TryGetValue((board, type), out int lastRank))
            {
                row.rankChange = lastRank - row.rank;
            }
            foreach (var pair in player.medals)
            {
                row.medals[pair.Key] = new Medals { gold = pair.Value.gold, silver = pair.Value.silver, bronze = pair.Value.bronze };
            }
            rows.Add(row);
        }
        return rows;
    }

    static void Remember(List<LeagueRow> rows, int type, string board)
    {
        foreach (LeagueRow row in rows)
        {
            Find(row.code).lastRanks[(board, type)] = row.rank;
        }
    }

    static int ScoreOf(Player player, int type)
    {
        return player.scores.TryGetValue(type, out int score) ? score : 0;
    }
    #endregion
}
