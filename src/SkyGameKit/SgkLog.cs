using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The kit's log.
    /// </summary>
    public static class SgkLog
    {
        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
