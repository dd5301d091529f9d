/*
 * Animates a Vector3 kept only in this component and reports each step through OnValueChanged and
 * an optional SendMessage to eventReceiver. Any script can follow a tweened point or direction
 * this way.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenVector3")]
public class TweenVector3 : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// called while the after changed value contents and before call per frame.
    /// </summary>
    public System.Action<Vector3> OnValueChanged;
    /// <summary>
    /// while the value changed, invoke it by send message
    /// </summary>
    public string OnValueChangedFunName;

    private Vector3 mCurrentValue;

    public Vector3 CurrentValue
    {
        get
        {
            return mCurrentValue;
        }
        protected set
        {
            // Stores before notifying; the message carries this tweener rather than the vector and
            // needs both eventReceiver and OnValueChangedFunName set.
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
        // Each axis blends on its own; e.g. from (0,0,0) to (2,4,8) at factor 0.25 gives
        // (0.5,1,2).
        CurrentValue = from * (1f - factor) + to * factor;
    }

    static public TweenVector3 Begin(GameObject go, float duration, Vector3 newValue)
    {
        TweenVector3 c = UITweener.Begin<TweenVector3>(go, duration);
        // Continues from the last produced value; a fresh component starts from Vector3.zero. A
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
