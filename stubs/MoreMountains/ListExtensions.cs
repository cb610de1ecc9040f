// Stand-in for MoreMountains.Tools' list extensions: Shuffle, which puts a list in random order with UnityEngine.Random.
using System.Collections.Generic;

namespace MoreMountains.Tools
{
    public static class ListExtensions
    {
        /// <summary>Shuffles the list in place (Fisher-Yates), so UnityEngine.Random's seed decides the order.</summary>
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }
    }
}
