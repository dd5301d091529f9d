using System;
using UnityEngine;

/// <summary>
/// Plays an effect: a clone of the effect prefab under the parent that is removed after the duration.
/// </summary>
public class FXOperation : IOperation
{
    private readonly GameObject parent;
    private readonly GameObject fxPrefab;
    private readonly float duration;
    private GameObject fx;

    public FXOperation(GameObject parent, GameObject fxPrefab, float duration)
    {
        this.parent = parent;
        this.fxPrefab = fxPrefab;
        this.duration = duration;
    }

    public bool IsRunning
    {
        get { return fx != null; }
    }

    public void Execute(Action<IOperation> onComplete = null)
    {
        Stop();
        fx = NGUITools.AddChild(parent, fxPrefab);
        // A TweenFloat on the clone serves as the timer.
        TweenFloat timer = TweenFloat.Begin(fx, duration, 1f);
        EventDelegate.Add(timer.onFinished, () =>
        {
            Stop();
            if (onComplete != null)
            {
                onComplete(this);
            }
        }, true);
    }

    public void Stop()
    {
        if (fx != null)
        {
            NGUITools.Destroy(fx);
        }
        fx = null;
    }
}
