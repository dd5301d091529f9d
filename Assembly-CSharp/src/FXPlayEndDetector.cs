/*
 * Waits out PLAY_SEC seconds of unscaled time in a coroutine, then marks itself stopped, runs its
 * callbacks and, if IsDestroyAfterPlayEnd is set, destroys its own GameObject. Execute starts the
 * wait; Stop ends it silently.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>Tells when an effect has played (PLAY_SEC on real time), then removes it if asked to.</summary>
public class FXPlayEndDetector : MonoBehaviour, IOperation
{
    public const float PLAY_SEC = 1f;

    public bool IsDestroyAfterPlayEnd = true;
    public Action<IOperation> onFinishCallback = null;

    public bool IsRunning { get; private set; }

    public void Execute(Action<IOperation> onComplete = null)
    {
        if (onComplete != null)
        {
            // Callbacks add up across calls and are never removed here, so a later Execute also
            // fires the earlier ones.
            onFinishCallback += onComplete;
        }
        IsRunning = true;
        StartCoroutine(Play());
    }

    public void Stop()
    {
        IsRunning = false;
        // Cancels the wait without calling back or destroying anything.
        StopAllCoroutines();
    }

    private IEnumerator Play()
    {
        // Unscaled delta, so the wait still runs while Time.timeScale is 0.
        for (float fSec = 0f; fSec < PLAY_SEC; fSec += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        IsRunning = false;
        if (onFinishCallback != null)
        {
            onFinishCallback(this);
        }
        if (IsDestroyAfterPlayEnd)
        {
            Destroy(gameObject);
        }
    }
}
