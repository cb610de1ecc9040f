// Stand-in for DOTween's tween settings (DG.Tweening): the eases, path kinds, callbacks, TweenParams and the chained Set*/On* calls, ForceInit and Kill.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>The eases the scripts name; a tween left unset uses DOTween's default, OutQuad.</summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad
    }

    public enum PathType
    {
        CatmullRom
    }

    /// <summary>How a path orients its target; Ignore leaves the rotation alone.</summary>
    public enum PathMode
    {
        Ignore
    }

    public abstract partial class Tween
    {
        internal object id;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative;
        internal bool isPaused;
        internal bool isKilled;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        /// <summary>Takes the start values from the target now, as the first frame after the delay would.</summary>
        internal virtual void Init()
        {
        }

        /// <summary>Goes back to the start values and pauses; with includeDelay the delay is waited again.</summary>
        internal virtual void Rewind(bool includeDelay)
        {
            isPaused = true;
        }

        /// <summary>The eased position (0 to 1) of a linear position t.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                default: return -t * (t - 2f);
            }
        }
    }

    /// <summary>Settings given once and copied onto a tween by SetAs.</summary>
    public class TweenParams
    {
        internal float? delay;
        internal bool? isRelative;
        internal Ease? ease;

        public TweenParams SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenParams SetRelative(bool isRelative = true)
        {
            this.isRelative = isRelative;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Copies the settings the params were given (and only those) onto the tween.</summary>
        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            if (tweenParams.delay.HasValue) t.delay = tweenParams.delay.Value;
            if (tweenParams.isRelative.HasValue) t.isRelative = tweenParams.isRelative.Value;
            if (tweenParams.ease.HasValue) t.ease = tweenParams.ease.Value;
            return t;
        }

        /// <summary>Seconds waited before the tween starts (and before OnStart).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>The end value becomes an offset from the value the tween starts from.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>The id that DOTween.Play, Pause, Kill, Rewind and Restart find the tween by.</summary>
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        /// <summary>Called once, when the tween starts moving (after its delay).</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        /// <summary>Called when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Takes the start values at once instead of when the tween starts; a null tween is ignored, as DOTween logs and goes on.</summary>
        public static void ForceInit(this Tween t)
        {
            if (t == null) return;
            t.Init();
        }

        /// <summary>Stops the tween where it is, without completing it; it never moves again.</summary>
        public static void Kill(this Tween t)
        {
            if (t == null) return;
            t.isKilled = true;
            DOTween.Stop(t);
        }
    }
}
