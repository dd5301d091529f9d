using UnityEngine;

/// <summary>
/// Tweens the local z position.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenZ")]
public class TweenZ : TweenAxis
{
    protected override int Axis { get { return 2; } }
}
