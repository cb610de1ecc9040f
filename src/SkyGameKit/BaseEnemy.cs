using PathologicalGames;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// Base of every enemy. A turn takes it from the pool "EnemyPool", gives it its slot (Index),
    /// its turn (MotherTurn) and the designer's settings, then calls Restart, which makes it live:
    /// full HP, State Started, listed in the level's AliveEnemy, its started event raised and its
    /// afterSecond units run after their delays. While it is live, HP falling to 0 kills it by the
    /// player. Die makes it Stop, takes it out of AliveEnemy and puts it back in the pool where it
    /// stands. Subclasses that replace Restart or Die do these steps themselves.
    /// </summary>
    public class BaseEnemy : MonoBehaviour
    {
        /// <summary>
        /// The enemy's kind, as the game tells enemies apart ("Rocket", "BossCanon_Gun3"...).
        /// </summary>
        public string id;

        /// <summary>
        /// Score a player kill gives.
        /// </summary>
        public int score;

        /// <summary>
        /// HP each life starts with.
        /// </summary>
        public long startHP;

        /// <summary>
        /// Effect taken from "ExplosionPool" where the enemy dies, when the player kills it.
        /// </summary>
        public GameObject dieExplosion;

        [EnemyEventCustom(displayName = "Base Enemy/Started")]
        public EnemyEvent started;

        [EnemyEventCustom(paramName = "Delay", displayName = "Base Enemy/After Second")]
        public EnemyEvent<float> afterSecond = new EnemyEvent<float>();

        /// <summary>
        /// Time.time of the last Restart.
        /// </summary>
        [HideInInspector]
        public float startTime;

        protected long _currentHP;

        public virtual long CurrentHP
        {
            get { return _currentHP; }
            set
            {
                _currentHP = value;
                if (_currentHP <= 0 && State == EnemyState.Started)
                {
                    Die(EnemyKilledBy.Player);
                }
            }
        }

        public EnemyState State { get; set; }

        /// <summary>
        /// The enemy's slot in its turn's run: 0 for the first enemy spawned, 1 for the next...
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The turn that spawned the enemy.
        /// </summary>
        public TurnManager MotherTurn { get; set; }

        /// <summary>
        /// Starts a life. HP is filled before State turns Started, so the write never kills.
        /// </summary>
        public virtual void Restart()
        {
            CurrentHP = startHP;
            State = EnemyState.Started;
            startTime = Time.time;

            LevelManager.Instance.OnEnemySpawned(this);
            started?.Invoke();

            afterSecond?.ForEach(x => this.Delay(x.param, x.Invoke));
        }

        /// <summary>
        /// Ends the life: State Stop, out of AliveEnemy, the die explosion for a player kill, then
        /// back to "EnemyPool" (deactivated there; an enemy that pool did not spawn is left as it
        /// is).
        /// </summary>
        public virtual void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            State = EnemyState.Stop;
            LevelManager.Instance.AliveEnemy.Remove(this);

            if (type == EnemyKilledBy.Player && dieExplosion != null)
            {
                Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
            }

            PoolManager.Pools["EnemyPool"].Despawn(transform);
        }

        /// <summary>
        /// Starts again every active turn of the scene named turnName, in any wave.
        /// </summary>
        public void CallAllTurn(string turnName)
        {
            foreach (TurnManager turn in FindObjectsOfType<TurnManager>())
            {
                if (turn.name == turnName)
                {
                    turn.StartWithDelayAndDisplay();
                }
            }
        }

        /// <summary>
        /// Starts the free wave's turn named turnName.
        /// </summary>
        public void CallFreeTurn(string turnName)
        {
            FreeWave.StartTurn(turnName);
        }
    }
}
