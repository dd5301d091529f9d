/*
 * Animates a Vector2 kept only in this component and reports each step through OnValueChanged and
 * an optional SendMessage to eventReceiver. Any script can follow a tweened pair of numbers this
 * way.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenVector2")]
public class TweenVector2 : UITweener
{
    public Vector2 from;
    public Vector2 to;

    /// <summary>
    /// called while the after changed value contents and before call per frame.
    /// </summary>
    public System.Action<Vector2> OnValueChanged;
    /// <summary>
    /// while the value changed, invoke it by send message
    /// </summary>
    public string OnValueChangedFunName;

    private Vector2 mCurrentValue;

    public Vector2 CurrentValue
    {
        get
        {
            return mCurrentValue;
        }
        protected set
        {
            // Stores before notifying; the message argument is this tweener, and the message is
            // sent only when eventReceiver and OnValueChangedFunName are both set.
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
        // Each axis blends on its own; e.g. from (0,10) to (4,20) at factor 0.5 gives (2,15).
        CurrentValue = from * (1f - factor) + to * factor;
    }

    static public TweenVector2 Begin(GameObject go, float duration, Vector2 newValue)
    {
        TweenVector2 c = UITweener.Begin<TweenVector2>(go, duration);
        // Continues from the last produced value; a fresh component starts from Vector2.zero. A
        // duration of zero or less sets newValue at once.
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
