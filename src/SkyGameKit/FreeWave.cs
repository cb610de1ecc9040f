namespace SkyGameKit
{
    /// <summary>
    /// The level's wave of turns started on demand (by enemies, bosses...) rather than with a wave.
    /// Its turns are found by name among the objects under it, hidden ones included.
    /// </summary>
    public class FreeWave : WaveManager
    {
        private static FreeWave instance;

        /// <summary>
        /// The free wave of the scene, found on first use (again after a scene change).
        /// </summary>
        public static FreeWave Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<FreeWave>();
                }
                return instance;
            }
        }

        /// <summary>
        /// The turn named turnName, or null.
        /// </summary>
        public static TurnManager GetTurn(string turnName)
        {
            foreach (TurnManager turn in Instance.GetComponentsInChildren<TurnManager>(true))
            {
                if (turn.name == turnName)
                {
                    return turn;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a run of the turn named turnName and returns it; null, and nothing started, when
        /// there is no such turn.
        /// </summary>
        public static TurnManager StartTurn(string turnName)
        {
            TurnManager turn = GetTurn(turnName);
            if (turn != null)
            {
                StartTurn(turn);
            }
            return turn;
        }

        public static void StartTurn(TurnManager turn)
        {
            turn.StartWithDelayAndDisplay();
        }
    }
}
