using UnityEngine;

/// <summary>
/// Tweens the local x position.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenX")]
public class TweenX : TweenAxis
{
    protected override int Axis { get { return 0; } }

    static public TweenX Begin(GameObject go, float duration, float x)
    {
        return Begin<TweenX>(go, duration, x);
    }
}
