using System;

namespace SkyGameKit
{
    /// <summary>
    /// Short helpers used all over the game.
    /// </summary>
    public static class Fu
    {
        /// <summary>
        /// True when value is one of set: TH(4, 0, 2, 4) is true, TH(3, 0, 2, 4) is false.
        /// </summary>
        public static bool TH(int value, params int[] set)
        {
            return Array.IndexOf(set, value) >= 0;
        }
    }
}
