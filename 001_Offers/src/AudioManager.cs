/*
 * Keeps two on/off switches, music and sound effects, and maps each to a MasterAudio volume of
 * exactly 1 or 0. Start reads the saved flags, which default to 1 so both are on when nothing is
 * stored, and applies them without writing them back. The public properties go through SetMusic
 * and SetSFX and persist every change. PauseSound and RestoreSound are static, share the static
 * paused, wasMusic and wasSound fields, and work as a pair: pause remembers the current flags and
 * silences both without saving, and restore reapplies the remembered flags through the properties.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class AudioManager : BaseGenericSingleton<AudioManager>
{
    public const string MUSIC_KEY = "Music";
    public const string SFX_KEY = "SFX";

    private bool music;

    private bool sound;
    private static bool paused;

    private static bool wasMusic;
    private static bool wasSound;

    public bool Music
    {
        get
        {
            return music;
        }
        set
        {
            // Assigning the current value is a no-op, so nothing is written to persistence.
            if (music != value)
            {
                SetMusic(value, true);
            }
        }
    }

    public bool Sound
    {
        get
        {
            return sound;
        }
        set
        {
            if (sound != value)
            {
                SetSFX(value, true);
            }
        }
    }

    protected void Start()
    {
        // Any stored value other than 1 counts as off.
        int music = PersistenceManager.GetInt(MUSIC_KEY, 1);
        SetMusic(music == 1, false);

        int sfx = PersistenceManager.GetInt(SFX_KEY, 1);
        SetSFX(sfx == 1, false);
    }

    public static void PauseSound()
    {
        AudioManager instance = BaseGenericSingleton<AudioManager>.Instance;
        // The paused guard makes a second pause a no-op, so the flags remembered by the first
        // pause are not overwritten with the silenced false values.
        if (instance != null && !paused)
        {
            paused = true;
            wasMusic = instance.Music;
            wasSound = instance.Sound;
            // save is false so the stored preference keeps the player's choice while audio is
            // paused.
            instance.SetMusic(false, false);
            instance.SetSFX(false, false);
        }
    }

    public static void RestoreSound()
    {
        AudioManager instance = BaseGenericSingleton<AudioManager>.Instance;
        if (instance != null && paused)
        {
            paused = false;
            // Going through the properties saves the restored values: music paused from true reads
            // false, the property sees a change and writes 1 back.
            instance.Music = wasMusic;
            instance.Sound = wasSound;
        }
    }

    public static void ChangePlaylist(string playlist)
    {
        // The fade to 0, the playlist switch and the fade to 0.5 are issued one after another,
        // with no wait between them in this method.
        MasterAudio.FadePlaylistToVolume(0.0f, 1.0f);
        MasterAudio.StartPlaylist(playlist);
        MasterAudio.FadePlaylistToVolume(0.5f, 1.0f);
    }

    public static void PlaySound(string key)
    {
        MasterAudio.PlaySoundAndForget(key);
    }

    public static void StopSound(string soundKey)
    {
        MasterAudio.StopAllOfSound(soundKey);
    }

    public void StopAllPlaylist()
    {
        MasterAudio.StopAllPlaylists();
    }

    private IEnumerator UpdateVolume(float time, bool music, bool sound)
    {
        // After the delay both flags are applied through the properties, so the change is
        // persisted.
        yield return new WaitForSeconds(time);

        Music = music;
        Sound = sound;
    }

    private void SetMusic(bool value, bool save)
    {
        // The same 0 or 1 is both the MasterAudio volume and the saved value. Music drives
        // PlaylistMasterVolume and effects drive MasterVolumeLevel.
        int volume = value ? 1 : 0;

        MasterAudio.PlaylistMasterVolume = volume;

        if (save)
        {
            PersistenceManager.SetInt(MUSIC_KEY, volume);
        }

        music = value;
    }

    private void SetSFX(bool value, bool save)
    {
        int volume = value ? 1 : 0;

        MasterAudio.MasterVolumeLevel = volume;

        if (save)
        {
            PersistenceManager.SetInt(SFX_KEY, volume);   
        }

        sound = value;
    }
}
