using System;
using UnityEngine;

/// <summary>
/// RepeatCount 0 means run once and -1 means repeat forever.
/// </summary>
public interface ITimer
{
    /// <summary>
    /// 計時器的計時固定時間(單位:秒)
    /// </summary>
    float Delay { get; }
    /// <summary>
    /// 計時器的剩餘時間(單位:秒)
    /// </summary>
    float Remain { get; }
    /// <summary>
    /// 固定計時後要觸發的函式，可以多個
    /// </summary>
    event Action<ITimer> OnTimer;
    /// <summary>
    /// 計時器需要繼續計時的次數，
    /// 其中0:表示只要計時一次，
    /// -1:表示會無限次循環
    /// </summary>
    int RepeatCount { get; }
    /// <summary>
    /// 目前計時器的次數，0:表示正在計時第一次
    /// </summary>
    int CurrentCount { get; }
    /// <summary>
    /// 計時器是否正在運行
    /// </summary>
    bool IsRunning { get; }
}
