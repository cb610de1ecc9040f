// Stand-in for DOTween's shortcuts (DG.Tweening): Transform.DOMove, DOMoveY, DOScale and DOPath, and DOVirtual.Float; each tween waits its delay, takes its start value then (end relative to it if asked), eases to the end over its duration and calls OnStart and OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform's world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration,
                (a, b) => a + b, Vector3.LerpUnclamped));
        }

        /// <summary>Moves only the y of the transform's world position to endValue; x and z stay free.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.position.y,
                y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, (a, b) => a + b, Mathf.LerpUnclamped));
        }

        /// <summary>Scales the transform evenly to endValue on every axis.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration,
                (a, b) => a + b, Vector3.LerpUnclamped));
        }

        /// <summary>
        /// Moves the transform from where it starts through every point of path at an even speed, along a Catmull-Rom
        /// curve; relative, the points are offsets from the start.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            return DOTween.Add(new PathTweener(target, path, duration));
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls onVirtualUpdate every frame with a value eased from one number to the other.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(new ValueTweener<float>(null, () => from, x => onVirtualUpdate(x), to, duration, (a, b) => a + b, Mathf.LerpUnclamped));
        }
    }

    /// <summary>The tween behind the shortcuts: the settings of Tween drive it.</summary>
    internal abstract class SettingsTweener : Tweener
    {
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly int createdFrame;
        float delayElapsed;
        float elapsed;
        bool initialized;
        bool started;

        protected SettingsTweener(UnityEngine.Object target, float duration) : base(x => { }, 0f, 1f, duration)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            createdFrame = Time.frameCount;
        }

        /// <summary>Reads the start value from the target (and the end, relative to it when asked).</summary>
        protected abstract void TakeStartValues();

        /// <summary>Sets the target at eased position e (0 start, 1 end).</summary>
        protected abstract void Apply(float e);

        internal override void Init()
        {
            if (initialized) return;
            initialized = true;
            TakeStartValues();
        }

        internal override void Rewind(bool includeDelay)
        {
            if (initialized) Apply(0f);
            elapsed = 0f;
            if (includeDelay) delayElapsed = 0f;
            isPaused = true;
        }

        /// <summary>One frame: nothing in the frame it was made or while paused; then the delay, OnStart, the move and, at the end, OnComplete.</summary>
        internal override float Advance(float deltaTime)
        {
            if (isKilled || (hasTarget && target == null)) return 0f;
            if (isPaused || Time.frameCount == createdFrame) return -1f;
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay) return -1f;
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            Init();
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                Apply(Evaluate(ease, elapsed / duration));
                return -1f;
            }
            Apply(1f);
            onComplete?.Invoke();
            return elapsed - duration;
        }
    }

    /// <summary>Tweens one value of the target through its getter and setter.</summary>
    internal sealed class ValueTweener<T> : SettingsTweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T endValue;
        readonly Func<T, T, T> add;
        readonly Func<T, T, float, T> lerp;
        T from, to;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, T> add, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.add = add;
            this.lerp = lerp;
        }

        protected override void TakeStartValues()
        {
            from = getter();
            to = isRelative ? add(from, endValue) : endValue;
        }

        protected override void Apply(float e)
        {
            setter(lerp(from, to, e));
        }
    }

    /// <summary>Moves a transform along a curve from its start position through the path's points.</summary>
    internal sealed class PathTweener : SettingsTweener
    {
        readonly Transform target;
        readonly Vector3[] path;
        PathCurve curve;

        internal PathTweener(Transform target, Vector3[] path, float duration) : base(target, duration)
        {
            this.target = target;
            this.path = path;
        }

        protected override void TakeStartValues()
        {
            Vector3 start = target.position;
            var points = new Vector3[path.Length + 1];
            points[0] = start;
            for (int i = 0; i < path.Length; i++) points[i + 1] = isRelative ? start + path[i] : path[i];
            curve = new PathCurve(points);
        }

        protected override void Apply(float e)
        {
            target.position = curve.PointAt(e * curve.Length);
        }
    }
}
