namespace OSNet
{
    /// <summary>
    /// Client to server: asks for the best players of one league this week and the player's rank
    /// among them.
    /// </summary>
    public class CSTopLeague
    {
        public LeaderboardType type;

        public CSTopLeague(LeaderboardType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Hands the message to the game server under the player's account code.
        /// </summary>
        public void Send()
        {
            GameServer.TopLeague(AccountManager.Instance.Code, (int)type);
        }
    }
}
