// Stand-in for DOTween (DG.Tweening): DOTween.To tweens a float from one value to another over a duration with DOTween's default ease (OutQuad), and a Sequence plays the tweens appended to it one after the other; a hidden [DOTween] object moves them every frame by the scaled delta time, as DOTween's own component does.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening
{
    public static partial class DOTween
    {
        /// <summary>Tweens and sequences playing on their own (a tween appended to a sequence leaves this list).</summary>
        static readonly List<Tween> playing = new List<Tween>();
        static GameObject runner;

        static DOTween()
        {
            Host.StaticResets += () => { playing.Clear(); runner = null; };
        }

        /// <summary>An empty sequence, playing from the next frame.</summary>
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        /// <summary>Calls setter with a value going from startValue to endValue over duration seconds, from the next frame.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var tweener = new Tweener(setter, startValue, endValue, duration);
            Play(tweener);
            return tweener;
        }

        static void Play(Tween tween)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner);
            }
            playing.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            playing.Remove(tween);
        }

        /// <summary>One frame: every playing tween moves on by deltaTime; finished ones leave the list.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in playing.ToArray())
            {
                if (tween.Advance(deltaTime) >= 0f)
                {
                    playing.Remove(tween);
                }
            }
        }
    }

    /// <summary>The object DOTween keeps in the scene to move its tweens each frame.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    /// <summary>A float tween: setter gets the eased value each frame, and endValue at the end.</summary>
    public class Tweener : Tween
    {
        readonly DOSetter<float> setter;
        readonly float startValue;
        readonly float endValue;
        readonly float duration;
        float elapsed;

        internal Tweener(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            this.setter = setter;
            this.startValue = startValue;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override float Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                setter(endValue);
                return elapsed - duration;
            }
            float t = elapsed / duration;
            setter(startValue + (endValue - startValue) * (1f - (1f - t) * (1f - t)));
            return -1f;
        }
    }

    /// <summary>Tweens appended to it play in turn, each starting when the one before ends.</summary>
    public sealed class Sequence : Tween
    {
        readonly Queue<Tween> tweens = new Queue<Tween>();

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            DOTween.Stop(t);
            tweens.Enqueue(t);
            return this;
        }

        internal override float Advance(float deltaTime)
        {
            float left = deltaTime;
            while (tweens.Count > 0)
            {
                left = tweens.Peek().Advance(left);
                if (left < 0f)
                {
                    return -1f;
                }
                tweens.Dequeue();
            }
            return left;
        }
    }
}
