using System;
using System.Collections;
using PathologicalGames;
using UnityEngine;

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

        /// <summary>
        /// Runs action once, seconds after now, on a coroutine of mono: in game time (paused while
        /// Time.timeScale is 0), or in real time when ignoreTimeScale is set. The delay stops with
        /// mono, as its coroutines do.
        /// </summary>
        public static Coroutine Delay(this MonoBehaviour mono, float seconds, Action action, bool ignoreTimeScale = false)
        {
            return mono.StartCoroutine(DelayRoutine(seconds, action, ignoreTimeScale));
        }

        private static IEnumerator DelayRoutine(float seconds, Action action, bool ignoreTimeScale)
        {
            if (ignoreTimeScale)
            {
                yield return new WaitForSecondsRealtime(seconds);
            }
            else
            {
                yield return new WaitForSeconds(seconds);
            }
            action();
        }

        /// <summary>
        /// Runs action times times, interval seconds apart in game time, on a coroutine of mono. It
        /// waits before each run, the first included: interval 0.5 and times 4 run it at 0.5, 1, 1.5
        /// and 2 seconds; an interval of 0 runs it once a frame.
        /// </summary>
        public static Coroutine DoActionEveryTime(this MonoBehaviour mono, float interval, int times, Action action)
        {
            return mono.StartCoroutine(DoActionEveryTimeRoutine(interval, times, action));
        }

        private static IEnumerator DoActionEveryTimeRoutine(float interval, int times, Action action)
        {
            for (int i = 0; i < times; i++)
            {
                yield return new WaitForSeconds(interval);
                action();
            }
        }

        /// <summary>
        /// Takes an explosion (or any effect) from the pool "ExplosionPool" at position and rotation.
        /// </summary>
        public static Transform SpawnExplosion(GameObject explosion, Vector3 position, Quaternion rotation)
        {
            return PoolManager.Pools["ExplosionPool"].Spawn(explosion, position, rotation);
        }

        /// <summary>
        /// The vector turned counterclockwise by angle degrees, as a z rotation turns it: (1, 0)
        /// turned by 90 is (0, 1). Called as Fu.RotateVector2(v, angle) or v.RotateVector2(angle).
        /// </summary>
        public static Vector2 RotateVector2(this Vector2 vector, float angle)
        {
            float radian = angle * Mathf.Deg2Rad;
            float cos = Mathf.Cos(radian);
            float sin = Mathf.Sin(radian);
            return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
        }
    }
}
