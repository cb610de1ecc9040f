using System;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// One wave of the level's sequence. Starting it makes it the level's current wave, then
    /// onStartWave is raised and its turns start; ending it raises onEndWave. The level ends it
    /// once its turns have all ended, or when it moves on early (NextSequenceWave).
    /// </summary>
    public class SequenceWave : WaveManager
    {
        public event Action onStartWave;
        public event Action onEndWave;

        public override void StartWave()
        {
            LevelManager.Instance.CurrentSequenceWave = this;
            onStartWave?.Invoke();
            base.StartWave();
        }

        public void EndWave()
        {
            State = WaveState.Ended;
            onEndWave?.Invoke();
        }
    }
}
