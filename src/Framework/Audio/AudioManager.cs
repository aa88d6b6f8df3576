using UnityEngine;

/// <summary>Music and sound effects (logged: no audio output); a sound type switched off is kept in PlayerPrefs.</summary>
public class AudioManager : MonoSingleton<AudioManager>
{
	private string currentMusic;

	public void PlaySFX(string name, float volume = 1f, float pitch = 1f, bool loop = false)
	{
		if (!GetSwitchSound(SoundType.SFX)) Debug.Log("SFX " + name);
	}

	public void PlayMusic(string name)
	{
		currentMusic = name;
		if (!GetSwitchSound(SoundType.Music)) Debug.Log("Music " + name);
	}

	public bool GetSwitchSound(SoundType type) => PlayerPrefs.GetInt("SoundClosed_" + type, 0) == 1;

	public void SetSwitchSound(SoundType type, bool value)
	{
		PlayerPrefs.SetInt("SoundClosed_" + type, value ? 1 : 0);
		if (type == SoundType.Music && !value && !string.IsNullOrEmpty(currentMusic)) PlayMusic(currentMusic);
	}
}
