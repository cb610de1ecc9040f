// Stand-in for DigitalRuby ThunderAndLightning's LightningBoltTransformTrackerScript: each frame it puts its bolt's ends on its two targets.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltTransformTrackerScript : MonoBehaviour
    {
        /// <summary>The bolt this tracker steers.</summary>
        public LightningBoltPrefabScriptBase LightningScript;

        /// <summary>Where the bolt starts; the tracker's own transform when unset.</summary>
        public Transform StartTarget;

        /// <summary>Where the bolt ends; the end stays where it was while unset.</summary>
        public Transform EndTarget;

        private void Update()
        {
            if (LightningScript == null)
            {
                return;
            }
            LightningScript.StartPosition = (StartTarget != null ? StartTarget : transform).position;
            if (EndTarget != null)
            {
                LightningScript.EndPosition = EndTarget.position;
            }
        }
    }
}
