/*
 * Scrolls a UITexture vertically by tweening the y origin of its uvRect and keeping x, width and
 * height. With isRandom, each play aims at a random vertical target.
 */
using UnityEngine;

/// <summary>
/// 垂直方向uv动画类
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenV")]
public class TweenV : UITweener
{
    /// <summary>
    /// 初始V坐标
    /// </summary>
    public float from;
    /// <summary>
    /// 目标V坐标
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
    /// 当前控制的UVRect
    /// </summary>
        public Rect UVRect
        {
            get { 	return CachedUITexture.uvRect; } 
            set { 	CachedUITexture.uvRect = value; }
        }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (isRandom)
        {
            if (!mHasChanged)
            {
                // On the first update of a play, to becomes a random value between -to and to. The
                // drawn value stays in to, so the next play draws from a range bounded by it.
                to = Random.Range(-to, to);
                mHasChanged = true;
            }
        }

        // For example, from 0 to 2 at factor 0.25 gives v 0.5.
        float v = from * (1f - factor) + to * factor;

        UVRect = new Rect(UVRect.x, v, UVRect.width, UVRect.height);

        if (isFinished)
        {
            // Cleared at the end so the next play draws again.
            mHasChanged = false;
        }
    }

    static public TweenV Begin(GameObject go, float duration, float newPoint)
    {
        TweenV c = UITweener.Begin<TweenV>(go, duration);
        c.from = c.UVRect.y;
        c.to = newPoint;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
