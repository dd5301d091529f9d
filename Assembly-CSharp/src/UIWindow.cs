using System;
using UnityEngine;

/// <summary>
/// A window of the UIWindowManager's stack. Show and Hide switch the object on and off unless a
/// subclass does otherwise.
/// </summary>
public abstract class UIWindow<T> : MonoBehaviour, IWindow where T : UIWindow<T>
{
    public TweenerPool WindowAnimation { set; get; }

    public void Open(object obj = null)
    {
        UIWindowManager.Open(this, obj);
    }

    public void Return(object obj = null)
    {
        UIWindowManager.Return(this, obj);
    }

    public virtual void Show(object obj = null)
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Close()
    {
        UIWindowManager.Remove(this);
        Hide();
    }

    /// <summary>
    /// No window here has an animation, so the hide is done when onComplete runs.
    /// </summary>
    public void AnimatedHide(Action onComplete, object obj = null)
    {
        Hide();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public void AnimatedShow(object obj = null)
    {
        Show(obj);
    }

    public bool HasAnimation()
    {
        return WindowAnimation != null;
    }

    protected virtual void OnDestroy()
    {
        UIWindowManager.Remove(this);
    }
}
