using System;

namespace SkyGameKit
{
    /// <summary>
    /// Marks an enemy field the designer sets per turn: the turn writes the value its EnemySettings
    /// hold for it into each enemy it spawns, before the enemy's Restart.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnemyFieldAttribute : Attribute
    {
    }
}
