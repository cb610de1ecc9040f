using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A wave set at a point of the level: it moves down with the background and starts as it
    /// passes under the top of the camera. Disabling it holds it where it is.
    /// </summary>
    public class PointWave : WaveManager
    {
        /// <summary>
        /// The background's scroll speed (DecorationManager registers itself).
        /// </summary>
        public static ICanGetSpeed speedProvider;

        protected float topCamera
        {
            get { return SgkCamera.topRight.y; }
        }

        protected virtual void Update()
        {
            transform.position += Vector3.down * Time.deltaTime * speedProvider.GetSpeed();
            if (State == WaveState.NotStarted && transform.position.y < topCamera)
            {
                StartWave();
            }
        }
    }
}
