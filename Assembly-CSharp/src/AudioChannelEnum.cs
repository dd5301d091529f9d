/// <summary>
/// The audio channels by number, as AudioChannelType.
/// </summary>
public enum AudioChannelEnum
{
    BGM,
    SoundFX,
    Voice
}
