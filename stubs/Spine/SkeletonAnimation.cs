// Stand-in for spine-unity's components: SkeletonAnimation (in the world) and SkeletonGraphic (in the UI) each own a skeleton and an animation state, and draw nothing.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Skeleton skeleton;
        AnimationState state;

        /// <summary>Made on first use, as the component initialises itself when first asked.</summary>
        public Skeleton Skeleton { get { return skeleton ?? (skeleton = new Skeleton(new SkeletonData())); } }

        public AnimationState AnimationState { get { return state ?? (state = new AnimationState()); } }

        /// <summary>Speed of the animations; nothing plays here, so it is only kept.</summary>
        public float timeScale = 1f;

        /// <summary>The animation on track 0; setting another name plays it there (once, not looping), as the component does.</summary>
        public string AnimationName
        {
            get
            {
                TrackEntry current = AnimationState.GetCurrent(0);
                return current == null ? null : current.Animation.Name;
            }
            set
            {
                if (value == AnimationName) return;
                AnimationState.SetAnimation(0, value, false);
            }
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        Skeleton skeleton;
        AnimationState state;

        public Skeleton Skeleton { get { return skeleton ?? (skeleton = new Skeleton(new SkeletonData())); } }

        public AnimationState AnimationState { get { return state ?? (state = new AnimationState()); } }
    }
}
