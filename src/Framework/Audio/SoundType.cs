/// <summary>The two sound switches: background music and sound effects.</summary>
public enum SoundType { Music, SFX }
