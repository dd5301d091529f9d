/*
 * Animates a Color that is kept only in this component and reported to listeners rather than
 * written to a widget. OnUpdate blends from and to. The CurrentValue setter stores the result,
 * calls OnValueChanged, then sends the named message to eventReceiver.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenColorValue")]
public class TweenColorValue : UITweener
{
    public Color from;
    public Color to;

    /// <summary>
    /// called while the value changed
    /// </summary>
    public System.Action<Color> OnValueChanged;
    /// <summary>
    /// while the value changed, invoke it by send message
    /// </summary>
    public string OnValueChangedFunName;

    private Color mCurrentValue;

    public Color CurrentValue
    {
        get
        {
            return mCurrentValue;
        }
        protected set
        {
            // The callback runs before the message. The message passes this tweener rather than
            // the colour, and goes out only when both eventReceiver and the method name are set;
            // DontRequireReceiver means a missing method raises no error.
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
        // For example, black (0,0,0,1) to white (1,1,1,1) at factor 0.25 gives (0.25,0.25,0.25,1).
        CurrentValue = from * (1f - factor) + to * factor;
    }

    static public TweenColorValue Begin(GameObject go, float duration, Color newValue)
    {
        TweenColorValue c = UITweener.Begin<TweenColorValue>(go, duration);
        // Starts from the last value this component produced, so a newly added one starts from
        // default(Color).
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
