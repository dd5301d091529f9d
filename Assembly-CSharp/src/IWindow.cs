/*
 * Interface for a screen window. Open, Return and Show accept an optional payload object,
 * AnimatedHide takes a completion callback, and animation runs through a TweenerPool.
 */
using System;

/// <summary>
/// 提供Windown相關的介面 
/// </summary>
public interface IWindow
{
    TweenerPool WindowAnimation { set; get; }

    void Open(object obj = null);

    void Return(object obj = null);

    void Show(object obj = null);

    void Hide();

    void Close();
    void AnimatedHide(Action onComplete, object obj = null);

    void AnimatedShow(object obj = null);

    /// <summary>
    ///  判斷 Window 是否有動畫
    /// </summary>
    bool HasAnimation();
}
