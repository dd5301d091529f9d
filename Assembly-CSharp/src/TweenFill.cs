/*
 * Tweens the fillAmount of the UISprite on the same GameObject, writing each blended value
 * straight to the sprite.
 */
using UnityEngine;

/// <summary>
/// 逐渐改变UISprite类型的Filled属性值
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenFill")]
public class TweenFill : UITweener
{
    public float from;
    public float to;

    private Transform mTrans;
    private UISprite mFilledSprite;

    public UISprite cachedFilledSprite
    {
        get
        {
            if (mFilledSprite == null)
            {
                mFilledSprite = GetComponent<UISprite>();
            }
            return mFilledSprite;
        }
    }

    /// <summary>
    /// 范围 0-1
    /// </summary>
    public float fillAmount
    {
        get
        {
            return cachedFilledSprite.fillAmount;
        }
        set
        {
            cachedFilledSprite.fillAmount = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // A linear blend, e.g. from 1 to 0 at factor 0.3 gives 0.7; the sprite must be set to a
        // filled type for this to be visible.
        fillAmount = from * (1f - factor) + to * factor;
    }

    static public TweenFill Begin(GameObject go, float duration, float newValue)
    {
        TweenFill c = UITweener.Begin<TweenFill>(go, duration);
        // Starts from the sprite's current fill. A duration of zero or less sets newValue
        // immediately and disables the tweener.
        c.from = c.fillAmount;
        c.to = newValue;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
