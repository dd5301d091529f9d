using System;
using UnityEngine;

/// <summary>
/// Moves the target's local x to ToValue over the duration, after Delay; it starts from the
/// target's own x when IsFromTarget, else from 0.
/// </summary>
public class PosXOperation : IOperation
{
    private readonly GameObject target;
    private readonly float duration;
    private TweenX tween;

    public bool IsFromTarget;
    public float ToValue;
    public float Delay;

    public PosXOperation(GameObject target, float duration)
    {
        this.target = target;
        this.duration = duration;
    }

    public bool IsRunning
    {
        get { return tween != null && tween.enabled; }
    }

    public void Execute(Action<IOperation> onComplete = null)
    {
        tween = TweenX.Begin(target, duration, ToValue);
        if (!IsFromTarget)
        {
            tween.from = 0f;
        }
        tween.delay = Delay;
        tween.RemoveOnFinished();
        if (onComplete == null)
        {
            return;
        }
        if (tween.enabled)
        {
            EventDelegate.Add(tween.onFinished, () => onComplete(this), true);
        }
        else
        {
            onComplete(this);
        }
    }

    public void Stop()
    {
        if (tween != null)
        {
            tween.enabled = false;
        }
    }
}
