// Stand-in for UnityEngine.ParticleSystem: it emits nothing; its main module keeps the duration.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float duration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>The system's main settings; a copy still writes through to the system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>Seconds one cycle of the system lasts.</summary>
            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }
    }
}
