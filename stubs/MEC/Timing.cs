// Stand-in for More Effective Coroutines (MEC): Timing runs IEnumerator<float> coroutines each frame, a yielded float being the Timing.LocalTime to resume at; CancelWith ends one with its GameObject.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    /// <summary>A handle on a coroutine Timing runs.</summary>
    public struct CoroutineHandle
    {
        internal Coroutine coroutine;
    }

    public class Timing : MonoBehaviour
    {
        static Timing instance;

        /// <summary>The time the coroutines' waits are measured on: the game's time.</summary>
        public static float LocalTime
        {
            get { return Time.time; }
        }

        /// <summary>Runs the coroutine from now on, on the hidden Timing object, made on first use.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (instance == null)
            {
                var go = new GameObject("Timing");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Timing>();
            }
            return new CoroutineHandle { coroutine = instance.StartCoroutine(Run(coroutine)) };
        }

        /// <summary>The value to yield to wait the given seconds: the LocalTime to resume at.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            return LocalTime + waitTime;
        }

        /// <summary>Steps the coroutine: each yield waits until LocalTime reaches the yielded value, and at least one frame.</summary>
        static IEnumerator Run(IEnumerator<float> coroutine)
        {
            while (coroutine.MoveNext())
            {
                float resumeAt = coroutine.Current;
                do
                {
                    yield return null;
                }
                while (LocalTime < resumeAt);
            }
        }
    }

    public static class MECExtensionMethods
    {
        /// <summary>The coroutine, ended as soon as the GameObject is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
    }
}
