using UnityEngine;

/// <summary>
/// One audio channel: its volume (0 to 1, kept in PlayerPrefs) and the clip it plays. Nothing is
/// heard; the clip's name is recorded.
/// </summary>
public class AudioChannelBase
{
    private readonly string volumeKey;

    public AudioChannelBase(AudioChannelEnum channel)
    {
        volumeKey = "AudioVolume" + channel;
    }

    public string ClipName { get; private set; }

    public float Volume
    {
        get { return PlayerPrefs.GetFloat(volumeKey, 1f); }
        set { PlayerPrefs.SetFloat(volumeKey, value); }
    }

    public void Play(AudioClip clip)
    {
        ClipName = clip != null ? clip.name : null;
    }

    public void Stop()
    {
        ClipName = null;
    }
}
