using System.Collections.Generic;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A wave: the turns (TurnManagers) in the objects under it. StartWave starts a run of each
    /// active one.
    /// </summary>
    public class WaveManager : MonoBehaviour
    {
        private readonly List<TurnManager> turns = new List<TurnManager>();

        public WaveState State { get; protected set; }

        public virtual void StartWave()
        {
            State = WaveState.Started;
            turns.Clear();
            turns.AddRange(GetComponentsInChildren<TurnManager>());
            foreach (TurnManager turn in turns)
            {
                turn.StartWithDelayAndDisplay();
            }
        }

        /// <summary>
        /// True once every turn the last StartWave started has ended its run.
        /// </summary>
        internal bool TurnsEnded
        {
            get { return turns.TrueForAll(x => x.IsEnded); }
        }
    }
}
