using UnityEngine;

/// <summary>
/// Tweens the local y position.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenY")]
public class TweenY : TweenAxis
{
    protected override int Axis { get { return 1; } }

    static public TweenY Begin(GameObject go, float duration, float y)
    {
        return Begin<TweenY>(go, duration, y);
    }
}
