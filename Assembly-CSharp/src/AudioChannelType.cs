/// <summary>
/// Three audio channels: background music, sound effects and voice.
/// </summary>
public enum AudioChannelType
{
    BGM,
    SoundFX,
    Voice
}
