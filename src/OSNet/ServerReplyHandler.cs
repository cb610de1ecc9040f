/*
 * Listen subscribes three static handlers to GameServer events. Each reply is converted to game
 * types and passed on: league lists through ToLeaderData, and the reward reply through ScoreOf and
 * ToAchievement. The server's int league numbers are cast straight to LeaderboardType, so they
 * must keep matching that enum's values. Nothing is kept between replies.
 */
using System.Collections.Generic;
using System.Linq;

namespace OSNet
{
    /// <summary>
    /// Server to client: takes the game server's answers to the league messages and hands them to
    /// FakeLeaderboardHandler. AccountManager starts listening when it wakes.
    /// </summary>
    public static class ServerReplyHandler
    {
        public static void Listen()
        {
            // Removing before adding keeps one subscription per event however often Listen runs.
            // Without it, each extra call would convert every reply once more.
            GameServer.OnTopLeague -= OnTopLeague;
            GameServer.OnTopLeague += OnTopLeague;
            GameServer.OnYourLeague -= OnYourLeague;
            GameServer.OnYourLeague += OnYourLeague;
            GameServer.OnLeagueReward -= OnLeagueReward;
            GameServer.OnLeagueReward += OnLeagueReward;
        }

        private static void OnTopLeague(int code, int type, int myRank, List<GameServer.LeagueRow> rows)
        {
            // The rows keep the server's order, and an empty list gives an empty list of
            // LeaderData.
            FakeLeaderboardHandler.Instance.ConvertTopLeague((LeaderboardType)type, myRank, rows.Select(ToLeaderData).ToList());
        }

        private static void OnYourLeague(int code, int type, List<GameServer.LeagueRow> rows)
        {
            FakeLeaderboardHandler.Instance.ConvertYourLeague((LeaderboardType)type, rows.Select(ToLeaderData).ToList());
        }

        /// <summary>
        /// The server's record of the player comes first (scores, medals and week), then the
        /// rewards are paid.
        /// </summary>
        private static void OnLeagueReward(int code, List<GameServer.RewardRow> rewards, GameServer.PlayerState state)
        {
            FakeLeaderboardHandler handler = FakeLeaderboardHandler.Instance;
            handler.SetBombardingTopLeagueScore(ScoreOf(state, LeaderboardType.Bombarding));
            handler.SetProtectTopLeagueScore(ScoreOf(state, LeaderboardType.Protect));
            handler.SetEventTopLeagueScore(ScoreOf(state, LeaderboardType.Event));
            handler.SetBombardingAchievement(ToAchievement(state.medals, LeaderboardType.Bombarding));
            handler.SetProtectAchievement(ToAchievement(state.medals, LeaderboardType.Protect));
            handler.SetEventAchievement(ToAchievement(state.medals, LeaderboardType.Event));
            // ToFileTime turns the week's Monday into a long count of 100-nanosecond intervals
            // since 1601 UTC.
            handler.SetCurrentMondayOfWeek(state.monday.ToFileTime());
            // Each server row is copied field by field into a LeagueReward, so rank, type and gem
            // keep the server's values.
            handler.ClaimReward(rewards.Select(r => new LeagueReward { rank = r.rank, type = r.type, gem = r.gem }).ToList());
        }

        private static int ScoreOf(GameServer.PlayerState state, LeaderboardType type)
        {
            // A league missing from state.scores counts as 0. With scores {0: 1200}, Bombarding
            // gives 1200, and Protect and Event give 0.
            return state.scores.TryGetValue((int)type, out int score) ? score : 0;
        }

        /// <summary>
        /// The server sends no profile, so the name, avatar and pilot rank stay empty and the four
        /// slots hold no aircraft.
        /// </summary>
        private static LeaderData ToLeaderData(GameServer.LeagueRow row)
        {
            // The LeaderData constructor already creates slots and achievement, so the loop and
            // the three assignments below fill them rather than meet null.
            var data = new LeaderData { rank = row.rank, score = row.score, code = row.code, rankChange = row.rankChange };
            for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
            {
                data.slots.Add(new SlotInfoServer());
            }
            data.achievement.bombardingAchieve = ToAchievement(row.medals, LeaderboardType.Bombarding);
            data.achievement.protectAchieve = ToAchievement(row.medals, LeaderboardType.Protect);
            data.achievement.eventAchieve = ToAchievement(row.medals, LeaderboardType.Event);
            return data;
        }

        private static AchievementInfoServer ToAchievement(Dictionary<int, GameServer.Medals> medals, LeaderboardType type)
        {
            var achievement = new AchievementInfoServer();
            // With no entry for the league, the counts stay as the new AchievementInfoServer holds
            // them.
            if (medals.TryGetValue((int)type, out GameServer.Medals m))
            {
                achievement.gold = m.gold;
                achievement.silver = m.silver;
                achievement.bronze = m.bronze;
            }
            return achievement;
        }
    }
}
