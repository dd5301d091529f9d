/*
 * Counts a UILabel's number from its current value to a target and rewrites the label on every
 * step. Begin reads the start value by parsing the label text. The number setter writes the bare
 * value or parseText formatted with it as {0}.
 */
using UnityEngine;

public class TweenNumberLabel : UITweener
{
    public UILabel CurrentLable;
    public float from;
    public float to = 1f;
    private int mNumber;
    /// <summary>
    /// 完整字符串格式
    /// </summary>
    public string parseText;

    public int number
    {
        set
        {
            mNumber = value;
            if (string.IsNullOrEmpty(parseText))
            {
                CurrentLable.text = value.ToString();
            }
            else
            {
                // string.Format receives the number as argument 0, so parseText places it with
                // {0}.
                CurrentLable.text = string.Format(parseText, mNumber);
            }
        }
        get
        {
            return mNumber;
        }
    }
    void Awake()
    {
    }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps the factor to 0..1 and the cast truncates toward zero; e.g. from 10 to
        // 20 at factor 0.55 gives 15.5, shown as 15.
        number = (int)Mathf.Lerp(from, to, factor);
    }

    public static TweenNumberLabel Begin(GameObject go, float duration, float newNumber)
    {
        TweenNumberLabel c = UITweener.Begin<TweenNumberLabel>(go, duration);

        UILabel label = go.GetComponent<UILabel>();
        // int.Parse throws FormatException unless the label holds a plain integer, so the label
        // must not already show parseText formatting.
        int num = int.Parse(label.text);
        c.CurrentLable = label;
        c.number = num;
        c.from = num;
        c.to = newNumber;
        if (duration <= 0f)
        {
            c.Sample(1f, true);
            c.enabled = false;
        }

        return c;
    }
}
