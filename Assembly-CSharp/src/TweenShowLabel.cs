/*
 * Reveals a string in a UILabel from its first character onward by showing a growing prefix. Begin
 * stores the full text, shows the empty prefix and animates CurrentIndex from 0 to the text
 * length.
 */
using UnityEngine;

public class TweenShowLabel : UITweener
{
    public UILabel CurrentLable;
    public int from;
    public int to;
    public string CurrentText = string.Empty;
    private int mCurrentIndex;
    public int CurrentIndex
    {
        get
        {
            return mCurrentIndex;
        }
        set
        {
            mCurrentIndex = value;
            // The index must stay between 0 and CurrentText.Length or Substring throws
            // ArgumentOutOfRangeException; the bounds Begin sets keep it there.
            string str = CurrentText.Substring(0, CurrentIndex);
            CurrentLable.text = str;
        }
    }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, "Hello" at factor 0.5 gives Lerp 2.5, truncated to 2, so the label shows
        // "He"; at factor 1 all 5 characters show.
        CurrentIndex = (int)Mathf.Lerp(from, to, factor);
    }

    public static TweenShowLabel Begin(GameObject go, float duration, string targetText)
    {
        TweenShowLabel c = UITweener.Begin<TweenShowLabel>(go, duration);
        UILabel label = go.GetComponent<UILabel>();
        int from = 0;
        int to = targetText.Length;
        c.CurrentLable = label;
        c.CurrentText = targetText;
        c.CurrentIndex = from;
        c.from = from;
        c.to = to;
        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }
}
