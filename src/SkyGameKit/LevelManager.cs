using System;

namespace SkyGameKit
{
    /// <summary>
    /// The level's manager: its state (Playing until it ends in Victory or Defeat) and the sequence
    /// wave being played.
    /// </summary>
    public class LevelManager : SgkSingleton<LevelManager>
    {
        private LevelState state = LevelState.Playing;

        /// <summary>
        /// Raised after State takes a new value; setting the value it already has raises nothing.
        /// </summary>
        public event Action OnStateChange;

        public LevelState State
        {
            get { return state; }
            set
            {
                if (state == value) return;
                state = value;
                OnStateChange?.Invoke();
            }
        }

        /// <summary>
        /// The sequence wave that started last (SequenceWave.StartWave sets it); null before the
        /// first one.
        /// </summary>
        public SequenceWave CurrentSequenceWave { get; internal set; }
    }
}
