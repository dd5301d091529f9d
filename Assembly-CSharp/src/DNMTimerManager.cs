/*
 * Drives one repeating one-second timer from Update with unscaled delta time, so it keeps ticking
 * while Time.timeScale is slowed or zero; listeners subscribe to OneSecondTimer.OnTimer. It also
 * converts a date to seconds since ServerTime.StandardTime.
 */
using System;
using UnityEngine;

/// <summary>The app's shared timers (a one-second tick on real time) and time conversions.</summary>
public class DNMTimerManager : Singleton<DNMTimerManager>
{
    private class Timer : ITimer
    {
        public float Delay { get; set; }
        public float Remain { get; set; }
        public event Action<ITimer> OnTimer;
        public int RepeatCount { get { return -1; } }
        public int CurrentCount { get; set; }
        public bool IsRunning { get { return true; } }

        public void Tick(float fSec)
        {
            Remain -= fSec;
            if (Remain > 0f)
            {
                return;
            }
            // Adding Delay instead of resetting keeps the overshoot: Remain 1 after a 1.3 s frame
            // is -0.3 and becomes 0.7. A long frame still fires only once per Tick.
            Remain += Delay;
            CurrentCount++;
            if (OnTimer != null)
            {
                OnTimer(this);
            }
        }
    }

    private Timer m_OneSecondTimer = new Timer { Delay = 1f, Remain = 1f };

    public ITimer OneSecondTimer { get { return m_OneSecondTimer; } }

    /// <summary>Seconds from the server's time origin (ServerTime.StandardTime) to the given time.</summary>
    public static int DateTimeToUnixtime(int nYear, int nMonth, int nDay, int nHour, int nMinute)
    {
        return (int)(new DateTime(nYear, nMonth, nDay, nHour, nMinute, 0) - ServerTime.StandardTime).TotalSeconds;
    }

    void Update()
    {
        m_OneSecondTimer.Tick(Time.unscaledDeltaTime);
    }
}
