using System;
using System.Collections.Generic;

namespace SkyGameKit
{
    /// <summary>
    /// An enemy event whose units each carry a param (a waypoint index, an HP ratio, a delay...):
    /// the enemy reads the params and invokes the units it chooses. The turn that spawns the enemy
    /// fills it with fresh units, so a unit's param may be changed for the life of that enemy.
    /// </summary>
    [Serializable]
    public class EnemyEvent<T> : List<EnemyEventUnit<T>>
    {
    }
}
