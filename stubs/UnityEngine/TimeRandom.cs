// Stand-in for UnityEngine.Time (advanced by the host loop) and UnityEngine.Random (seedable).
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        /// <summary>
        /// Always the frame clock; in Unity, reading time inside FixedUpdate gives fixedTime
        /// instead.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advanced only by the frame steps BeginFrame is given, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static float levelLoadTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        /// <summary>
        /// The raw scaled frame delta, with none of the smoothing over frames that Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return frameDelta; } }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            frameDelta = 0f; time = 0f; unscaledTime = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f;
            fixedTime = 0f; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; levelLoadTime = 0f; inFixedStep = false;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>Integer range: min inclusive, max exclusive (max itself when min equals max).</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min > max) return max + 1 + generator.Next(min - max);
            return generator.Next(min, max);
        }

        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        public static float value { get { return (float)generator.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, Mathf.PI * 2f), radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
