namespace OSNet
{
    /// <summary>
    /// Client to server: asks for the players of the player's own league in one mode this week.
    /// </summary>
    public class CSYourLeague
    {
        public LeaderboardType type;

        public CSYourLeague(LeaderboardType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Hands the message to the game server under the player's account code.
        /// </summary>
        public void Send()
        {
            GameServer.YourLeague(AccountManager.Instance.Code, (int)type);
        }
    }
}
