using System.Collections.Generic;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A turn of one enemy per point of position, an offset from the turn, one a frame: the enemy
    /// of Index i stands at the turn's position plus position[i].
    /// </summary>
    public class SpawnByPosition : TurnManager
    {
        public List<Vector2> position = new List<Vector2>();

        protected override int Spawn()
        {
            this.DoActionEveryTime(0, position.Count, () => SpawnEnemy());
            return position.Count;
        }

        protected override bool BeforeSetFieldAndAction(BaseEnemy enemy)
        {
            enemy.transform.position = transform.position + (Vector3)position[enemy.Index];
            return base.BeforeSetFieldAndAction(enemy);
        }
    }
}
