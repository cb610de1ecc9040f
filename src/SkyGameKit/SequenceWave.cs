using System;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// One wave of the level's sequence. Starting it makes it the level's current wave, then
    /// onStartWave is raised; ending it raises onEndWave.
    /// </summary>
    public class SequenceWave : MonoBehaviour
    {
        public event Action onStartWave;
        public event Action onEndWave;

        public void StartWave()
        {
            LevelManager.Instance.CurrentSequenceWave = this;
            onStartWave?.Invoke();
        }

        public void EndWave()
        {
            onEndWave?.Invoke();
        }
    }
}
