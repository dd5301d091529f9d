/*
 * Animates a float kept only in this component and reports each step through OnValueChanged and an
 * optional SendMessage to eventReceiver. It lets any script follow a tweened number without a
 * dedicated widget.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenFloatValue")]
public class TweenFloatValue : UITweener
{
    public float from;
    public float to;

    /// <summary>
    /// called while the after changed value contents and before call per frame.
    /// </summary>
    public System.Action<float> OnValueChanged;
    /// <summary>
    /// while the value changed, invoke it by send message
    /// </summary>
    public string OnValueChangedFunName;

    private float mCurrentValue;

    public float CurrentValue
    {
        get
        {
            return mCurrentValue;
        }
        protected set
        {
            // Stores before notifying, so CurrentValue already holds the new number in the
            // callback. The message argument is this tweener, and it is sent only when
            // eventReceiver and OnValueChangedFunName are both set.
            mCurrentValue = value;
            if (OnValueChanged != null)
            {
                OnValueChanged(CurrentValue);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(OnValueChangedFunName))
            {
                eventReceiver.SendMessage(OnValueChangedFunName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, from 10 to 30 at factor 0.25 gives 15.
        CurrentValue = from * (1f - factor) + to * factor;
    }

    static public TweenFloatValue Begin(GameObject go, float duration, float newValue)
    {
        TweenFloatValue c = UITweener.Begin<TweenFloatValue>(go, duration);
        // Begin continues from the last produced value; a fresh component starts from 0. A
        // duration of zero or less sets newValue immediately.
        c.from = c.CurrentValue;
        c.to = newValue;

        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }

}
