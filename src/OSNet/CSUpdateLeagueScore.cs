namespace OSNet
{
    /// <summary>
    /// Client to server: the player's new weekly total in one league (the total, not the amount
    /// just added).
    /// </summary>
    public class CSUpdateLeagueScore
    {
        public LeaderboardType type;
        public int totalScore;

        public CSUpdateLeagueScore(LeaderboardType type, int totalScore)
        {
            this.type = type;
            this.totalScore = totalScore;
        }

        /// <summary>
        /// Hands the message to the game server under the player's account code.
        /// </summary>
        public void Send()
        {
            GameServer.UpdateLeagueScore(AccountManager.Instance.Code, (int)type, totalScore);
        }
    }
}
