// Stand-in for the Master Audio asset (DarkTonic.MasterAudio): keeps the volumes, the sounds playing and the
// playlist as state; nothing is heard. Fades take effect at once.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        // Sound types playing, one entry per play.
        public static readonly List<string> PlayingSounds = new List<string>();

        static MasterAudio()
        {
            Engine.OnReset(Reset);
            Reset();
        }

        public static float PlaylistMasterVolume { get; set; }

        public static float MasterVolumeLevel { get; set; }

        // The playlist's own volume, as the last fade left it.
        public static float PlaylistVolume { get; private set; }

        // The playlist playing; null when none.
        public static string CurrentPlaylist { get; private set; }

        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            StopAllOfSound(sType);
        }

        public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
        {
            PlaylistVolume = targetVolume;
        }

        public static void StartPlaylist(string playlistName)
        {
            CurrentPlaylist = playlistName;
        }

        public static bool PlaySoundAndForget(string sType)
        {
            PlayingSounds.Add(sType);
            return true;
        }

        public static void StopAllOfSound(string sType)
        {
            PlayingSounds.RemoveAll(s => s == sType);
        }

        public static void StopAllPlaylists()
        {
            CurrentPlaylist = null;
        }

        private static void Reset()
        {
            PlayingSounds.Clear();
            PlaylistMasterVolume = 1;
            MasterVolumeLevel = 1;
            PlaylistVolume = 1;
            CurrentPlaylist = null;
        }
    }
}
