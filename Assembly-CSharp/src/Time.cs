/*
 * Keeps a running server clock: Startup fixes a time-zone-shifted epoch, converts the server's
 * Unix timestamp against it and marks the clock ready. Afterwards ServerTimeImpl advances the
 * synced time by local elapsed time on each read. Before Startup, Date returns the epoch with a
 * warning and UnixTimeStamp returns zero.
 */
using System;

public class ServerTime
{
    /// <summary>
    /// Reassigned by Startup to the epoch plus the time-zone hours, which every timestamp
    /// conversion then uses.
    /// </summary>
    public static DateTime StandardTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static ServerTimeImpl instance = new ServerTimeImpl();
    private static readonly DateTime basicStandardTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static bool StartUpReady = false;

    public static DateTime Date
    {
        get
        {
            if (!Ready)
            {
                UnityEngine.Debug.LogWarning("ServerTime尚未初始化，請先呼叫ServerTime.Startup()");
                return StandardTime;
            }

            return instance.Date;
        }
    }

    public static int UnixTimeStamp
    {
        get
        {
            if (!Ready)
            {               
                return 0;
            }

            double unixTimeStamp;
            // Both values carry the same zone shift, so this is plain elapsed seconds. Example:
            // Startup(1000, 8) then 5 seconds later gives 1005.
            unixTimeStamp = new TimeSpan(instance.Date.Ticks - StandardTime.Ticks).TotalSeconds;

            try
            {
                // Rounds to the nearest int; a value beyond int range throws, is logged, and
                // yields 0.
                return Convert.ToInt32(unixTimeStamp);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                return 0;
            }
        }
    }

    public static bool Ready
    {
        get
        {
            return StartUpReady;
        }
    }

    /// <summary>
    /// 設定標準時間
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <param name="timeZone">時區，台灣時間為UTC+8</param>
    public static void Startup(int unixTimeStamp, int timeZone)
    {
        StandardTime = basicStandardTime.AddHours(timeZone);
        StandardTime = DateTime.SpecifyKind(StandardTime, DateTimeKind.Local);

        SyncServerTime(unixTimeStamp);

        StartUpReady = true;
    }

    /// <summary>
    /// Called before Startup, this converts against the unshifted UTC epoch.
    /// </summary>
    public static void SyncServerTime(int unixTimeStamp)
    {
        DateTime serverTime = UnixTimeStampToDateTime(unixTimeStamp);
        instance.SyncServerTime(serverTime);
    }

    /// <summary>
    /// GL＿UnixTimeStamp 轉 DateTime
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <returns></returns>
    public static DateTime UnixTimeStampToDateTime(int unixTimeStamp)
    {
        return StandardTime.AddSeconds(unixTimeStamp);
    }
}

class ServerTimeImpl
{
    DateTime serverTime;
    DateTime prevTime;

    public void Startup(DateTime serverTime)
    {
        this.SyncServerTime(serverTime);
    }

    public void SyncServerTime(DateTime serverTime)
    {
        this.serverTime = serverTime;
        this.prevTime = DateTime.Now;
    }

    public DateTime Date
    {
        get
        {
            var now = DateTime.Now;

            // Each read adds the local time elapsed since the previous read, so a change to the
            // device clock also moves this time.
            serverTime = serverTime.AddSeconds((now - prevTime).TotalSeconds);
            prevTime = now;

            return serverTime;
        }
    }
}
