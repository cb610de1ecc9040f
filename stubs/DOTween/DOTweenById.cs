// Stand-in for DOTween's static controls (DG.Tweening.DOTween): Play, Pause, Kill, Rewind and Restart of the live tweens that carry an id (a tween appended to a sequence is the sequence's).
using System.Collections.Generic;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        /// <summary>Starts a tween made by a shortcut playing from the next frame.</summary>
        internal static T Add<T>(T tween) where T : Tween
        {
            Play(tween);
            return tween;
        }

        static List<Tween> WithId(object id)
        {
            return playing.FindAll(t => !t.isKilled && Equals(t.id, id));
        }

        /// <summary>Plays the paused tweens with this id; the number played.</summary>
        public static int Play(object id)
        {
            int count = 0;
            foreach (Tween t in WithId(id))
            {
                if (!t.isPaused) continue;
                t.isPaused = false;
                count++;
            }
            return count;
        }

        /// <summary>Pauses the playing tweens with this id where they are; the number paused.</summary>
        public static int Pause(object id)
        {
            int count = 0;
            foreach (Tween t in WithId(id))
            {
                if (t.isPaused) continue;
                t.isPaused = true;
                count++;
            }
            return count;
        }

        /// <summary>Kills the tweens with this id where they are, without completing them; the number killed.</summary>
        public static int Kill(object id)
        {
            List<Tween> found = WithId(id);
            foreach (Tween t in found) t.Kill();
            return found.Count;
        }

        /// <summary>Puts the tweens with this id back at their start, paused; the number rewound.</summary>
        public static int Rewind(object id, bool includeDelay = true)
        {
            List<Tween> found = WithId(id);
            foreach (Tween t in found) t.Rewind(includeDelay);
            return found.Count;
        }

        /// <summary>Plays the tweens with this id again from their start, with a new delay when changeDelayTo is 0 or more; the number restarted.</summary>
        public static int Restart(object id, bool includeDelay = true, float changeDelayTo = -1f)
        {
            List<Tween> found = WithId(id);
            foreach (Tween t in found)
            {
                t.Rewind(includeDelay);
                if (changeDelayTo >= 0f) t.delay = changeDelayTo;
                t.isPaused = false;
            }
            return found.Count;
        }
    }
}
