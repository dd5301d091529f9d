/*
 * Tweens the fillAmount of the UITexture on the same GameObject, writing each blended value
 * directly to the texture through the fillAmount property.
 */
using UnityEngine;

/// <summary>
/// 逐渐改变UITexture类型的Filled属性值
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenFillTexture")]
public class TweenFillTexture : UITweener
{
    public float from;
    public float to;

    private Transform mTrans;
    private UITexture mFilledTexture;

    public UITexture cachedFilledTexture
    {
        get
        {
            if (mFilledTexture == null)
            {
                mFilledTexture = GetComponent<UITexture>();
            }
            return mFilledTexture;
        }
    }

    /// <summary>
    /// 范围 0-1
    /// </summary>
    public float fillAmount
    {
        get
        {
            return cachedFilledTexture.fillAmount;
        }
        set
        {
            cachedFilledTexture.fillAmount = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // A linear blend, e.g. from 0 to 1 at factor 0.4 gives 0.4; the factor already includes
        // UITweener's curve and direction.
        fillAmount = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// The returned tweener is a TweenFillTexture added through UITweener.Begin, and it starts from
    /// the texture's fill amount.
    /// </summary>
    static public TweenFillTexture Begin(GameObject go, float duration, float newValue)
    {
        TweenFillTexture c = UITweener.Begin<TweenFillTexture>(go, duration);
        c.from = c.fillAmount;
        c.to = newValue;

        // A duration of zero or less jumps straight to newValue through Sample and leaves the
        // tweener disabled, so no frames run.
        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
