// Stand-in for Dark Tonic's Master Audio (DarkTonic.MasterAudio): nothing sounds here; the sound groups the game asked to play are recorded, oldest first.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        /// <summary>Every sound group the game asked to play; a fresh world starts with none.</summary>
        public static readonly List<string> playedSounds = new List<string>();

        static MasterAudio()
        {
            Host.StaticResets += playedSounds.Clear;
            Host.StaticResets += startedPlaylists.Clear;
        }

        public static void PlaySound(string sType)
        {
            playedSounds.Add(sType);
        }

        /// <summary>The playlist each playlist controller (by its object's name) was last asked to start; a fresh world has none.</summary>
        public static readonly Dictionary<string, string> startedPlaylists = new Dictionary<string, string>();

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            startedPlaylists[playlistControllerName] = playlistName;
        }
    }
}
