/*
 * Holds one AudioChannelBase per AudioChannelEnum value and reaches each by the enum's number;
 * FindChannel, Play and Stop index that array directly.
 */
using UnityEngine;

/// <summary>
/// The audio channels, numbered as AudioChannelEnum.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public enum PlayChannel
    {
        bgm = AudioChannelEnum.BGM,
        sound = AudioChannelEnum.SoundFX,
        voice = AudioChannelEnum.Voice
    }

    /// <summary>
    /// The order must follow AudioChannelEnum (BGM 0, SoundFX 1, Voice 2); an index outside 0–2
    /// throws IndexOutOfRangeException.
    /// </summary>
    private readonly AudioChannelBase[] channels =
    {
        new AudioChannelBase(AudioChannelEnum.BGM),
        new AudioChannelBase(AudioChannelEnum.SoundFX),
        new AudioChannelBase(AudioChannelEnum.Voice)
    };

    public AudioChannelBase FindChannel(int channel)
    {
        return channels[channel];
    }

    public void Play(int channel, AudioClip clip)
    {
        channels[channel].Play(clip);
    }

    public void Stop(int channel)
    {
        channels[channel].Stop();
    }
}
