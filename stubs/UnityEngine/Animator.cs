// Stand-in for UnityEngine.Animator: it plays nothing and records the state it was last asked to play, the trigger last set and its float parameters.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last asked for by Play, or null.</summary>
        public string playedState;

        public void Play(string stateName)
        {
            playedState = stateName;
        }

        /// <summary>The trigger last set by SetTrigger, or null.</summary>
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }

        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>The float parameter last set under that name, 0 when never set.</summary>
        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out var value) ? value : 0f;
        }
    }
}
