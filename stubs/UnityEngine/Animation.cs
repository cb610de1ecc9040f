// Stand-in for UnityEngine.Animation (the legacy animation component): it plays nothing and records that it was asked to.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// <summary>True once Play was called.</summary>
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }
}
