namespace OSNet
{
    /// <summary>
    /// Client to server about last week's league rewards. With claimed false it asks which rewards
    /// are waiting; with claimed true it tells the server they were taken.
    /// </summary>
    public class CSCheckYourLeagueReward
    {
        public bool claimed;

        public CSCheckYourLeagueReward(bool claimed)
        {
            this.claimed = claimed;
        }

        /// <summary>
        /// Hands the message to the game server under the player's account code.
        /// </summary>
        public void Send()
        {
            GameServer.CheckYourLeagueReward(AccountManager.Instance.Code, claimed);
        }
    }
}
