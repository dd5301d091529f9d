/*
 * Scrolls a UITexture horizontally by tweening the x origin of its uvRect and keeping y, width and
 * height. With isRandom, each play aims at a random horizontal target instead of the set one.
 */
using UnityEngine;

/// <summary>
/// 水平方向的uv动画类
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenU")]
public class TweenU : UITweener
{
    /// <summary>
    /// 初始u坐标
    /// </summary>
    public float from;
    /// <summary>
    /// 目标u坐标
    /// </summary>
    public float to;

    /// <summary>
    /// 是否随机
    /// </summary>
    public bool isRandom = false;

    /// <summary>
    /// Marks that the random target for the current play has been drawn.
    /// </summary>
    private bool mHasChanged = false;

    //使用的uv贴图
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

    /// <summary>
    /// 操作的UV贴图
    /// </summary>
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
        if (isRandom)
        {
            if (!mHasChanged)
            {
                // On the first update of a play, to is replaced by a random value between -to and
                // to. The drawn value stays in to, so the next play draws from a range bounded by
                // it.
                to = Random.Range(-to, to);
                mHasChanged = true;
            }
        }

        float u = from * (1f - factor) + to * factor;
        // A uvRect x beyond 0..1 shows the texture shifted, e.g. from 0 to 1 at factor 0.5 gives u
        // 0.5.
        UVRect = new Rect(u, UVRect.y, UVRect.width, UVRect.height);
        if (isFinished)
        {
            // Cleared at the end so the next play draws a new random target.
            mHasChanged = false;
        }
    }

    static public TweenU Begin(GameObject go, float duration, float newPoint)
    {
        TweenU c = UITweener.Begin<TweenU>(go, duration);
        c.from = c.UVRect.x;
        c.to = newPoint;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }


}
