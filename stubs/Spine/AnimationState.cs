// Stand-in for the Spine runtime's AnimationState: it keeps, per track, the animation set and the ones queued after it, plays nothing, and raises Event when told an animation passed a keyed event.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    /// <summary>An animation of the skeleton, known here by its name only.</summary>
    public class Animation
    {
        public Animation(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>One animation set or queued on a track; Next is the one queued after it.</summary>
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }
        public TrackEntry Next { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Raised when the animation playing passes one of its keyed events.</summary>
        public event TrackEntryEventDelegate Event;

        /// <summary>Plays the animation now on the track, dropping what was playing or queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues the animation after the last one of the track, or plays it now when the track is empty.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!tracks.TryGetValue(trackIndex, out var last))
            {
                var first = SetAnimation(trackIndex, animationName, loop);
                first.Delay = delay;
                return first;
            }
            while (last.Next != null) last = last.Next;
            last.Next = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop, Delay = delay };
            return last.Next;
        }

        /// <summary>The entry set last on the track; null when nothing was set there.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
        }

        /// <summary>
        /// Nothing plays here, so an animation never reaches its keyed events by itself: the host (a test) says
        /// when the animation on track 0 passes one, and Event is raised for it as the runtime would.
        /// </summary>
        public void RaiseEvent(Event e)
        {
            Event?.Invoke(GetCurrent(0), e);
        }
    }
}
