/*
 * Disposable loading job that reports progress between zero and one and raises OnComplete when
 * done.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;


public interface ILoadableItem:IDisposable
{
    event Action OnComplete;
    event Action<float> OnProgress;

    /// <summary>
    /// 是否已經完成
    /// </summary>
    bool IsDone { get; }
    /// <summary>
    /// 進度(以0-1表示)
    /// </summary>
    float Progress { get; }
    
}
