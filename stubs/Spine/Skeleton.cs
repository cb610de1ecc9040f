// Stand-in for the Spine runtime's skeleton: its data holds the event kinds the animations key (found by name), and an event raised with one of them.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>An event kind of the skeleton, keyed in its animations.</summary>
    public class EventData
    {
        public EventData(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>One firing of an event kind, at a time of the animation.</summary>
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public float Time { get; private set; }
        public EventData Data { get; private set; }
    }

    /// <summary>What the skeleton file holds; here its event kinds.</summary>
    public class SkeletonData
    {
        public readonly List<EventData> Events = new List<EventData>();

        /// <summary>The event kind of that name, or null when the skeleton keys none.</summary>
        public EventData FindEvent(string eventDataName)
        {
            return Events.Find(e => e.Name == eventDataName);
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
    }
}
