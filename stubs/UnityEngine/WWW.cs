// Stand-in for UnityEngine.WWW: this machine has no network, so an address on this machine (localhost, file:) answers at once with a blank image and any other fails; EscapeURL escapes for a URL, spaces as '+'.
using System;
using System.Net;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string error { get; }

        public WWW(string url)
        {
            Uri uri;
            bool local = Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.IsFile || uri.IsLoopback);
            if (!local) error = "Cannot resolve destination host: " + url;
        }

        /// <summary>The answer is in as soon as the request is made.</summary>
        public override bool keepWaiting { get { return false; } }

        /// <summary>
        /// Puts the downloaded image in the texture: a blank one, as the texture holds no pixels.
        /// A failed download leaves the texture as it was.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (error != null) Debug.LogError("Cannot load the image into the texture: " + error);
        }

        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
