/*
 * Tweens the value of the UISlider on the same GameObject, moving its thumb and foreground along
 * with the blend.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenSlider")]
public class TweenSlider : UITweener
{
    public float from;
    public float to;

    private Transform mTrans;
    private UISlider mSliderBar;

    public UISlider cachedSliderBar
    {
        get
        {
            if (mSliderBar == null)
            {
                mSliderBar = GetComponent<UISlider>();
            }
            return mSliderBar;
        }
    }

    public float sliderValue
    {
        get
        {
            return cachedSliderBar.value;
        }
        set
        {
           cachedSliderBar.value = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // A linear blend; e.g. from 0.2 to 1 at factor 0.5 gives 0.6.
        sliderValue = from * (1f - factor) + to * factor;
    }

    static public TweenSlider Begin(GameObject go, float duration, float newValue)
    {
        TweenSlider c = UITweener.Begin<TweenSlider>(go, duration);
        // Starts from the slider's current value. A duration of zero or less sets the target
        // immediately and disables the tweener.
        c.from = c.sliderValue;
        c.to = newValue;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
