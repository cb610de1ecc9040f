using System;

namespace SkyGameKit
{
    /// <summary>
    /// Marks an enemy method the designer can call from an event of the enemy: a turn's
    /// EnemySettings name it, with its arguments, in the units it hands the enemy. displayName is
    /// the menu path the designer picks it under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EnemyActionAttribute : Attribute
    {
        public string displayName;
    }
}
