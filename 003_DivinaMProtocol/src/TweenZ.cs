using UnityEngine;

/// <summary>
/// Tweens the local z position.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenZ")]
public class TweenZ : TweenAxis
{
    protected override int Axis { get { return 2; } }

    static public TweenZ Begin(GameObject go, float duration, float z)
    {
        return Begin<TweenZ>(go, duration, z);
    }
}
