using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The level's manager: its state (Playing until it ends in Victory or Defeat), the enemies
    /// alive, and the sequence of waves, its child SequenceWaves in order. Start starts the first;
    /// each wave ends when its turns have all ended and the next one starts; when the last ends,
    /// the level ends in Victory. A level without sequence waves plays none and does not end.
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

        /// <summary>
        /// The live enemies: each joins on its Restart (OnEnemySpawned) and leaves on its Die.
        /// </summary>
        public List<BaseEnemy> AliveEnemy { get; } = new List<BaseEnemy>();

        /// <summary>
        /// Raised with each sequence wave the level moves on to, the first included, once it has
        /// started.
        /// </summary>
        public event Action<SequenceWave> OnNextSequenceWave;

        private readonly List<SequenceWave> sequenceWaves = new List<SequenceWave>();
        private int sequenceIndex = -1;

        private void Start()
        {
            foreach (Transform child in transform)
            {
                SequenceWave wave = child.GetComponent<SequenceWave>();
                if (wave != null)
                {
                    sequenceWaves.Add(wave);
                }
            }
            if (sequenceWaves.Count > 0)
            {
                NextSequenceWave(1);
            }
        }

        public void OnEnemySpawned(BaseEnemy enemy)
        {
            AliveEnemy.Add(enemy);
        }

        /// <summary>
        /// Ends the sequence wave being played at once and starts the one step waves further on
        /// (1: the next); past the last wave, the level ends in Victory.
        /// </summary>
        public void NextSequenceWave(int step)
        {
            SequenceWave leaving = SequenceWaveAt(sequenceIndex);
            sequenceIndex += step;
            if (leaving != null)
            {
                leaving.EndWave();
            }

            SequenceWave next = SequenceWaveAt(sequenceIndex);
            if (next != null)
            {
                next.StartWave();
                OnNextSequenceWave?.Invoke(next);
                StartCoroutine(WaitEndOfSequenceWave(next));
            }
            else
            {
                EndLevel(true);
            }
        }

        private SequenceWave SequenceWaveAt(int index)
        {
            return index >= 0 && index < sequenceWaves.Count ? sequenceWaves[index] : null;
        }

        private IEnumerator WaitEndOfSequenceWave(SequenceWave wave)
        {
            yield return new WaitUntil(() => wave.TurnsEnded);
            // A wave the level has already moved past, or a level already over, moves nothing on.
            if (SequenceWaveAt(sequenceIndex) == wave && State == LevelState.Playing)
            {
                NextSequenceWave(1);
            }
        }

        /// <summary>
        /// Ends the level in Victory, or in Defeat when isVictory is false.
        /// </summary>
        public void EndLevel(bool isVictory)
        {
            EndGame.win = isVictory;
            State = isVictory ? LevelState.Victory : LevelState.Defeat;
        }
    }
}
