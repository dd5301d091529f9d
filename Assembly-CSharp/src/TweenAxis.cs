using UnityEngine;

/// <summary>
/// Tweens one axis of the local position from "from" to "to" (base of TweenX, TweenY and TweenZ).
/// </summary>
public abstract class TweenAxis : UITweener
{
    public float from;
    public float to;

    /// <summary>
    /// 0, 1 or 2 for x, y or z.
    /// </summary>
    protected abstract int Axis { get; }

    public float value
    {
        get
        {
            Vector3 pos = transform.localPosition;
            return Axis == 0 ? pos.x : Axis == 1 ? pos.y : pos.z;
        }
        set
        {
            Vector3 pos = transform.localPosition;
            if (Axis == 0) pos.x = value;
            else if (Axis == 1) pos.y = value;
            else pos.z = value;
            transform.localPosition = pos;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// Starts from the current position; a zero or negative duration jumps to the target at once.
    /// </summary>
    static protected T Begin<T>(GameObject go, float duration, float newValue) where T : TweenAxis
    {
        T c = UITweener.Begin<T>(go, duration);
        c.from = c.value;
        c.to = newValue;
        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }
        return c;
    }
}
