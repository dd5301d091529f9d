/*
 * Tweens a UIPanel's baseClipRegion between two Vector4 values through NGUI's UITweener. The x and
 * y components are the region's centre, and z and w are its width and height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenClipping")]
public class TweenClipping : UITweener
{
    /// <summary>
    /// 剪切的偏移量和边界
    /// 同UIPanel的clipOffset和关联的baseClipRegionX，y，z，w
    /// </summary>
    public Vector4 from;
    public Vector4 to;


    private UIPanel mPanel;

    public UIPanel cachedPanel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    public Vector4 clippingValue
    {
        get
        {
            return cachedPanel.baseClipRegion;
        }

        set
        {
            cachedPanel.baseClipRegion = value;
        }
    }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        // All four components blend linearly; e.g. from (0,0,100,100) to (0,0,200,100) at factor
        // 0.5 gives width 150. clipOffset is never written.
        clippingValue = from * (1f - factor) + to * factor;
    }

    static public TweenClipping Begin (GameObject go, float duration, Vector4 newValue)
    {
        TweenClipping c = UITweener.Begin<TweenClipping>(go, duration);
        // Starts from the panel's current region. A duration of zero or less applies newValue at
        // once and disables the tweener.
        c.from = c.clippingValue;
        c.to = newValue;

		if (duration <= 0f)
		{
			c.Sample(1f, true);
			c.enabled = false;
		}

        return c;
    }
}
