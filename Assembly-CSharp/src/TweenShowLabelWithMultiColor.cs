/*
 * Types text into a UILabel one character at a time while keeping NGUI colour tags around the runs
 * they were written for. ParseColor strips the tags, keeps the visible text and records each
 * coloured run. SetColor puts the tags back into each revealed prefix. Begin parses the text
 * itself, marks it parsed, and derives the duration from the visible length.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One coloured run: Sindex is its first and Eindex its last index in the stripped text, and
/// ColorString is the opening tag to reinsert.
/// </summary>
public class LabelColorInfo
{
    public int Sindex = -1;
    public int Eindex = -1;
    public string ColorString = string.Empty;
}

public class TweenShowLabelWithMultiColor : UITweener
{
    public UILabel CurrentLable;
    public int from;
    public int to;
    public string CurrentText = string.Empty;

    List<LabelColorInfo> infolist = new List<LabelColorInfo>();
    /// <summary>
    /// Set once CurrentText holds stripped text, so Text does not strip it a second time.
    /// </summary>
    bool IsParse = false;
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
            // The prefix is taken from the stripped text, and SetColor then adds tags for the runs
            // that have started.
            string str = Text.Substring(0, CurrentIndex);
            CurrentLable.text = SetColor(str);
        }
    }
    public string Text
    {
        get
        {
            // Parses lazily for CurrentText assigned directly; after this, CurrentText holds the
            // stripped text.
            if (!IsParse)
            {
                CurrentText = ParseColor(CurrentText);
                IsParse = true;
            }
            return CurrentText;
        }
    }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        CurrentIndex = (int)Mathf.Lerp(from, to, factor);
    }
    /// <summary>
    /// Scans s once: characters outside brackets go to the result, and bracketed text becomes a
    /// tag. Positions are mapped into the stripped text by subtracting tagLength, the running count
    /// of removed tag characters, counting 8 per opening tag and 3 per [-]. The n-th [-] closes the
    /// n-th opening tag via tagCount. For example, "a[ff0000]bc[-]d" returns "abcd" with one entry,
    /// Sindex 1 and Eindex 2.
    /// </summary>
    public string ParseColor(string s)
    {
        infolist.Clear();
        string actual = string.Empty;
        int tagLength = 0;
        int tagCount = 0;
        char[] cc = s.ToCharArray();
        for (int i = 0, imax = cc.Length; i < imax; i++)
        {
            char ch = cc[i];
            if (ch == '[')
            {
                string colorTag = string.Empty;
                ch = cc[++i];
                while (ch != ']')
                {
                    colorTag = colorTag + ch;
                    ch = cc[++i];
                }
                if (colorTag == "-")
                {
                    if (infolist[tagCount] != null)
                    {
                        // i is at the closing bracket of [-], so subtracting 3 and the earlier tag
                        // characters gives the index of the run's last character.
                        infolist[tagCount].Eindex = i - 3 - tagLength;
                    }
                    tagCount++;
                    tagLength += 3;
                }
                else
                {
                    tagLength += 8;
                    LabelColorInfo info = new LabelColorInfo();
                    info.ColorString = "[" + colorTag + "]";
                    // i is at the opening tag's closing bracket, so i + 1 minus all tag characters
                    // so far, this tag included, is where the run starts.
                    info.Sindex = i + 1 - tagLength;
                    infolist.Add(info);
                }
            }
            else
            {
                actual = actual + ch;
            }
        }
        return actual;
    }

    /// <summary>
    /// For each run whose start is already revealed, inserts its tag and a [-] after its last
    /// index. index counts the 11 characters added so far, so later positions shift. With "abcd"
    /// above: a prefix of 2 gives "a[ff0000]b[-]" and a prefix of 3 gives "a[ff0000]bc[-]".
    /// </summary>
    private string SetColor(string str)
    {
        int index = 0;
        string colotstr = str;
        foreach (LabelColorInfo info in infolist)
        {
                if (info.Sindex <= mCurrentIndex-1)
                {
                    colotstr = colotstr.Insert(info.Sindex + index, info.ColorString);
                    index += 8;
                    
                    // Mathf.Min puts the closing tag at the end of the string when the run is only
                    // partly revealed.
                    int EIndex = Mathf.Min(info.Eindex + 1 + index, colotstr.Length);
                    colotstr = colotstr.Insert(EIndex, "[-]");
                    index += 3;
                }
        }
         return colotstr;
    }

    public static TweenShowLabelWithMultiColor Begin(GameObject go, float ShowTimePerWord, string targetText)
    {
        // Passes 0 because the duration depends on the parsed length; it is replaced just below.
        TweenShowLabelWithMultiColor c = UITweener.Begin<TweenShowLabelWithMultiColor>(go, 0);
        targetText = c.ParseColor(targetText);
        c.IsParse = true;
        // For example, 4 visible characters at 0.05 seconds each give 0.2 seconds. Empty text or a
        // zero time per character gives 0, which shows everything at once.
        float duration = targetText.Length * ShowTimePerWord;
        c.duration = duration;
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
