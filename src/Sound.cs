using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound facade over the Fabric audio root: named sound events posted on objects, one
/// music track at a time, and the player's music and effects switches (kept in DeviceSettings).
/// </summary>
public static class Sound
{
    public enum Music
    {
        None,
        Home,
        TroopSelect,
        Battle
    }

    private static readonly HashSet<KeyValuePair<string, GameObject>> playing = new HashSet<KeyValuePair<string, GameObject>>();
    private static readonly List<AudioStreamer.AddOnConfig> pendingMusicAddOns = new List<AudioStreamer.AddOnConfig>();
    private static Music currentMusic = Music.None;
    private static bool musicPaused;

    /// <summary>Root of the loaded sound banks; null until EnsureInitialized has run.</summary>
    public static Fabric.FabricManager FabricRoot { get; private set; }

    /// <summary>The object the sounds are heard from; the camera keeps it over its focus point.</summary>
    public static GameObject SoundListener { get; private set; }

    public static bool MusicEnabled
    {
        get { return DeviceSettings.MusicEnabled; }
        set
        {
            DeviceSettings.MusicEnabled = value;
            if (!value)
            {
                PauseMusic();
            }
            else
            {
                ResumeMusicIfEnabled();
            }
        }
    }

    public static bool SfxEnabled
    {
        get { return DeviceSettings.SfxEnabled; }
        set
        {
            DeviceSettings.SfxEnabled = value;
            if (!value)
            {
                playing.Clear();
            }
        }
    }

    public static void EnsureInitialized()
    {
        if (FabricRoot)
        {
            return;
        }
        var root = new GameObject("Fabric");
        Object.DontDestroyOnLoad(root);
        FabricRoot = root.AddComponent<Fabric.FabricManager>();
        SoundListener = new GameObject("SoundListener");
        SoundListener.transform.parent = root.transform;
        Logger.InfoCh("sound", "Sound initialised", "music", MusicEnabled, "sfx", SfxEnabled);
    }

    /// <summary>Posts the named event on the source object (null: heard everywhere).</summary>
    public static void PostEvent(string eventName, GameObject source = null)
    {
        if (string.IsNullOrEmpty(eventName) || !SfxEnabled || !FabricRoot)
        {
            return;
        }
        playing.Add(new KeyValuePair<string, GameObject>(eventName, source));
        Logger.DebugCh("sound", "Post", eventName);
    }

    /// <summary>Posts prefix + suffix, as for per-entity events ("knight" + "_death"); nothing without a prefix.</summary>
    public static void PostPrefixed(string prefix, string suffix)
    {
        if (!string.IsNullOrEmpty(prefix))
        {
            PostEvent(prefix + suffix, null);
        }
    }

    public static void PostStopEvent(string eventName, GameObject source)
    {
        if (!string.IsNullOrEmpty(eventName))
        {
            playing.Remove(new KeyValuePair<string, GameObject>(eventName, source));
        }
    }

    public static void SwitchMusic(Music music)
    {
        if (music == currentMusic && !musicPaused)
        {
            return;
        }
        // Music add-ons that wait for a refresh are swapped in between two tracks.
        foreach (AudioStreamer.AddOnConfig addOn in pendingMusicAddOns)
        {
            AudioStreamer.ApplyConfig(addOn);
        }
        pendingMusicAddOns.Clear();
        currentMusic = music;
        musicPaused = !MusicEnabled;
        Logger.DebugCh("sound", "Music", music);
    }

    public static bool IsMusicActive()
    {
        return currentMusic != Music.None && !musicPaused;
    }

    public static void PauseMusic()
    {
        musicPaused = true;
    }

    public static void ResumeMusicIfEnabled()
    {
        if (MusicEnabled && currentMusic != Music.None)
        {
            musicPaused = false;
        }
    }

    public static void StopMusic()
    {
        currentMusic = Music.None;
        musicPaused = false;
    }

    /// <summary>Keeps a music add-on to swap in at the next change of track.</summary>
    public static void RegisterPendingMusicAddOn(AudioStreamer.AddOnConfig addOn)
    {
        if (addOn != null && !pendingMusicAddOns.Contains(addOn))
        {
            pendingMusicAddOns.Add(addOn);
        }
    }
}
