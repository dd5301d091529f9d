/// <summary>
/// Kinds of loadable asset content: bytes, text, bundles, textures, audio and Unity assets.
/// </summary>
public enum AssetType
{
    BYTES,
    TEXT,
    ASSET_BUNDLE,
    TEXTURE, 
    AUDIO_CLIP,
    AUDIO_CLIP_STREAM,
    UNITY_ASSET
}
