using System;

namespace SkyGameKit
{
    /// <summary>
    /// Names an enemy event for the designer: displayName is its menu path, paramName the label of
    /// its units' param (for an EnemyEvent&lt;T&gt;). Every EnemyEvent field of an enemy is set by
    /// its turn, marked or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnemyEventCustomAttribute : Attribute
    {
        public string displayName;
        public string paramName;
    }
}
