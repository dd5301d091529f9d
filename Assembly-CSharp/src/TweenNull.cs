using UnityEngine;

/// <summary>
/// Animates nothing. It only runs for its duration, so it can act as a timed wait that raises the
/// usual tweener events.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenNull")]
public class TweenNull : UITweener
{
    /// <summary>
    /// for easier looking.
    /// </summary>
    public string tag;
    public string description;

    protected override void OnUpdate (float factor, bool isFinished) { }

    static public TweenNull Begin(GameObject go, float duration)
    {
        TweenNull c = UITweener.Begin<TweenNull>(go, duration);
        //no operating for intervening time
        return c;
    }
}
