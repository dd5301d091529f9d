/*
 * Handle for one asset load: callers read progress, content and error, or subscribe to completion,
 * progress and error events; extra holds caller data.
 */
using System;

public interface IAssetToken
{
    event Action<IAssetToken> OnComplete;
    event Action<IAssetToken, float> OnProgress;
    event Action<IAssetToken, string> OnError;
    
    bool IsDone { get; }
    string Path { get; }
    float Progress { get; }
    int Size { get; }
    object Content { get; }
    AssetType Type { get; }
    /// <summary>
    /// 若error != null表示載入失敗
    /// </summary>
    string Error { get; }
    object extra { get; set; }
}
