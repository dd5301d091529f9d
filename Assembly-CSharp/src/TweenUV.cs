/*
 * Scrolls a UITexture by tweening both the x and y origin of its uvRect together, keeping width
 * and height.
 */
using UnityEngine;

/// <summary>
/// uv动画类
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenUV")]
public class TweenUV : UITweener
{
    public Vector2 from;
    public Vector2 to;

    //需要执行动画的Uv贴图
    private UITexture mUITexture;
        public UITexture CachedUITexture
        {
            get
            {
                if (mUITexture == null)
                {
                    mUITexture = GetComponent<UITexture>();
                }
                return mUITexture;
            }
        }

    public Rect UVRect
    {
        get
        {
            return CachedUITexture.uvRect;
        }
        set
        {
            CachedUITexture.uvRect = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Both axes blend together; e.g. from (0,0) to (1,0.5) at factor 0.5 gives (0.5,0.25).
        Vector2 UV = from * (1f - factor) + to * factor;

        UVRect = new Rect(UV.x, UV.y, UVRect.width, UVRect.height);
    }

    static public TweenUV Begin(GameObject go, float duration, Vector2 newPoint)
    {
        TweenUV c = UITweener.Begin<TweenUV>(go, duration);
        // Starts from the texture's current uv origin. A duration of zero or less moves straight
        // to newPoint and disables the tweener.
        c.from = new Vector2(c.UVRect.x, c.UVRect.y);
        c.to = newPoint;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
