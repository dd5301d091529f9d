/// <summary>
/// Kinds of cached resource: game objects are 1, audio clips 2.
/// </summary>
public enum CacheRes
{
    eGameObject = 1,
    eAudioClip = 2
}
