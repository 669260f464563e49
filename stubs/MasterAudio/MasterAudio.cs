// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static float PlaylistMasterVolume { get; set; }
        public static float MasterVolumeLevel { get; set; }
        public static void FadeOutAllOfSound(string sType, float fadeTime) { }
        public static void FadePlaylistToVolume(float targetVolume, float fadeTime) { }
        public static void StartPlaylist(string playlistName) { }
        public static bool PlaySoundAndForget(string sType) { throw new System.NotImplementedException(); }
        public static void StopAllOfSound(string sType) { }
        public static void StopAllPlaylists() { }
    }
}
