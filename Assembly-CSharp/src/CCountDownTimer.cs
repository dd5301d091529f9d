using UnityEngine;

/// <summary>Counts a span down (m_fSecOnce seconds) while not stopped, then calls OnTimeEnd once.</summary>
public class CCountDownTimer
{
    public delegate void CallTimeEnd();

    public CallTimeEnd OnTimeEnd = null;
    public bool IsStop = false;
    public float m_fSecOnce;
    private float m_fRemain;

    public bool IsEnd { get; private set; }

    public CCountDownTimer(float fSec)
    {
        m_fSecOnce = fSec;
        Reset();
    }

    public void Reset()
    {
        m_fRemain = m_fSecOnce;
        IsEnd = false;
    }

    /// <summary>A negative step means this frame's time.</summary>
    public void Update(float fSec)
    {
        if (IsStop || IsEnd)
        {
            return;
        }
        m_fRemain -= fSec < 0f ? Time.deltaTime : fSec;
        if (m_fRemain > 0f)
        {
            return;
        }
        IsEnd = true;
        if (OnTimeEnd != null)
        {
            OnTimeEnd();
        }
    }
}
