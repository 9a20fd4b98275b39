using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sounds of Resources/Sounds through one AudioSource that lives for the whole run.
/// </summary>
public static class AudioManager
{
    private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private static AudioSource source;

    /// <summary>
    /// Loads "name.wav" from Resources/Sounds/name once.
    /// </summary>
    public static void LoadSound(string file)
    {
        if (!clips.ContainsKey(file))
            clips[file] = Resources.Load<AudioClip>("Sounds/" + System.IO.Path.GetFileNameWithoutExtension(file));
    }

    public static void Play(string file, float volume)
    {
        LoadSound(file);
        if (source == null)
        {
            GameObject go = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clips[file], volume);
    }
}
