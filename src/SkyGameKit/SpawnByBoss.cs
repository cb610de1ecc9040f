using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A SpawnByNumber whose enemies come out of boss (a point on a boss, set before the turn
    /// starts) instead of the turn.
    /// </summary>
    public class SpawnByBoss : SpawnByNumber
    {
        public Transform boss;

        protected override bool BeforeSetFieldAndAction(BaseEnemy enemy)
        {
            enemy.transform.position = boss.position;
            return base.BeforeSetFieldAndAction(enemy);
        }
    }
}
