// Stand-in for DigitalRuby ThunderAndLightning's LightningBoltPrefabScriptBase: a bolt that draws nothing; it records where it runs from and to, and each trigger.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        /// <summary>World point the bolt starts from.</summary>
        public Vector3 StartPosition;

        /// <summary>World point the bolt ends at.</summary>
        public Vector3 EndPosition;

        /// <summary>How many times the bolt was triggered.</summary>
        public int TriggerCount { get; private set; }

        /// <summary>The duration the last trigger asked for.</summary>
        public float TriggerDuration { get; private set; }

        /// <summary>Strikes once, for duration seconds.</summary>
        public void Trigger(float duration)
        {
            TriggerCount++;
            TriggerDuration = duration;
        }
    }
}
