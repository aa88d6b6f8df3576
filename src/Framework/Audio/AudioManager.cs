using UnityEngine;

/// <summary>
/// Plays music and sound effects (a log line each: there is no audio output). GetSwitchSound(type) is true
/// when that sound is switched off (the settings window shows its "closed" mark); kept in PlayerPrefs.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public const string SwitchKeyPrefix = "SoundClosed_";
    public string currentMusic;

    public void PlaySFX(string name, float volume = 1f, float pitch = 1f, bool loop = false)
    {
        if (!GetSwitchSound(SoundType.SFX))
            Debug.Log("SFX " + name);
    }

    public void PlayMusic(string name)
    {
        currentMusic = name;
        if (!GetSwitchSound(SoundType.Music))
            Debug.Log("Music " + name);
    }

    /// <summary>True when the sound of that type is switched off.</summary>
    public bool GetSwitchSound(SoundType type)
    {
        return PlayerPrefs.GetInt(SwitchKeyPrefix + type, 0) == 1;
    }

    /// <summary>value true switches that sound off, false on again (the music then restarts).</summary>
    public void SetSwitchSound(SoundType type, bool value)
    {
        PlayerPrefs.SetInt(SwitchKeyPrefix + type, value ? 1 : 0);
        if (type == SoundType.Music && !value && !string.IsNullOrEmpty(currentMusic))
            PlayMusic(currentMusic);
    }
}
