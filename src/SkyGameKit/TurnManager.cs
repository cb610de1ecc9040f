using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A turn: a group of enemies of one prefab that its wave (or the free wave, on demand) starts.
    /// A run waits timeToBegin, then Spawn queues the enemies; each comes out of "EnemyPool" at the
    /// turn, gets its Index (0, 1, ... in the run), its MotherTurn and a place in EnemyList, then,
    /// unless BeforeSetFieldAndAction says no, the designer's settings, and last its Restart. The
    /// run ends once all the enemies Spawn announced are out and none of them is live, or
    /// timeToEnd seconds after it started when timeToEnd is above 0.
    /// </summary>
    public abstract class TurnManager : MonoBehaviour
    {
        public BaseEnemy enemyPrefab;

        /// <summary>
        /// Seconds from the start of a run to its first spawns.
        /// </summary>
        public float timeToBegin;

        /// <summary>
        /// Seconds from the start of a run after which it counts as ended even with enemies left;
        /// 0 waits for them all.
        /// </summary>
        public float timeToEnd;

        public EnemySettings settings = new EnemySettings();

        /// <summary>
        /// Index the next enemy of the run gets.
        /// </summary>
        protected int enemyIndex;

        private Coroutine run;

        /// <summary>
        /// The enemies of the current run, in spawn order, dead ones included.
        /// </summary>
        public List<BaseEnemy> EnemyList { get; } = new List<BaseEnemy>();

        /// <summary>
        /// The wave the turn belongs to.
        /// </summary>
        public WaveManager MotherWave { get; private set; }

        internal bool IsEnded { get; private set; } = true;

        /// <summary>
        /// The enemies of the run still live. One that died and was spawned again by another turn
        /// is not counted.
        /// </summary>
        public List<BaseEnemy> GetAliveEnemy()
        {
            return EnemyList.FindAll(x => x.State == EnemyState.Started && x.MotherTurn == this);
        }

        /// <summary>
        /// Starts a run: the turn's object is shown, and the run begins after timeToBegin. A run
        /// still going is dropped for the new one (enemies it spawned live on).
        /// </summary>
        public void StartWithDelayAndDisplay()
        {
            gameObject.SetActive(true);
            MotherWave = GetComponentInParent<WaveManager>();
            if (run != null)
            {
                StopCoroutine(run);
            }
            run = StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            IsEnded = false;
            float startAt = Time.time;
            EnemyList.Clear();
            enemyIndex = 0;

            yield return new WaitForSeconds(timeToBegin);
            int count = Spawn();

            yield return new WaitUntil(() =>
                (EnemyList.Count >= count && GetAliveEnemy().Count == 0)
                || (timeToEnd > 0 && Time.time - startAt >= timeToEnd));
            IsEnded = true;
            run = null;
        }

        /// <summary>
        /// Queues the run's spawns (SpawnEnemy calls) and returns how many enemies they will be.
        /// </summary>
        protected abstract int Spawn();

        protected virtual BaseEnemy SpawnEnemy()
        {
            BaseEnemy enemy = PoolManager.Pools["EnemyPool"].Spawn(enemyPrefab.transform, transform.position, transform.rotation).GetComponent<BaseEnemy>();
            enemy.Index = enemyIndex++;
            enemy.MotherTurn = this;
            EnemyList.Add(enemy);

            if (BeforeSetFieldAndAction(enemy))
            {
                settings.SetFieldAndAction(enemy);
            }
            enemy.Restart();
            return enemy;
        }

        /// <summary>
        /// Runs on each enemy just before it gets the designer's settings (its Index and
        /// MotherTurn are set); false spawns it without them.
        /// </summary>
        protected virtual bool BeforeSetFieldAndAction(BaseEnemy enemy)
        {
            return true;
        }
    }
}
