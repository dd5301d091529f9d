/*
 * Tweens the value of the UIScrollBar on the same GameObject, so the bar and anything bound to it
 * move with the blend.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenScroll")]
public class TweenScroll : UITweener
{
    public float from;
    public float to;

    private Transform mTrans;
    private UIScrollBar mScrollbar;

    public UIScrollBar cachedScrollbar
    {
        get
        {
            if (mScrollbar == null)
            {
                mScrollbar = GetComponent<UIScrollBar>();
            }
            return mScrollbar;
        }
    }

    public float scrollValue
    {
        get
        {
            return cachedScrollbar.value;
        }
        set
        {
            cachedScrollbar.value = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // A linear blend; e.g. from 0 to 1 at factor 0.75 gives 0.75.
        scrollValue = from * (1f - factor) + to * factor;
    }

    static public TweenScroll Begin(GameObject go, float duration, float newValue)
    {
        TweenScroll c = UITweener.Begin<TweenScroll>(go, duration);
        // Starts from the bar's current value. A duration of zero or less sets the target at once
        // and disables the tweener.
        c.from = c.scrollValue;
        c.to = newValue;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
