/*
 * Keeps a running server clock. SyncTime records a server timestamp in seconds together with
 * Unity's realtimeSinceStartup, and CurServerTime adds the real seconds elapsed since then, so
 * SyncTime has to run before CurServerTime means anything. The other methods convert between
 * second or millisecond timestamps, .NET ticks and DateTime values.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

/// 我们这里要注意的是服务器所有有关时区的信息都是上海的时区 +8，而跟服务器的时区无关
public class ServerTime : Singleton<ServerTime>
{
    /// 服务器返回的时间
    public int nLastSyncServerTime;
    /// 同步的时刻对应的客户端里的时间
    public float fAppTimeAtSync;
    public int timezone = 0;

    public void SyncTime(int nServerTime, int mtimezone)
    {
        nLastSyncServerTime = nServerTime;
        fAppTimeAtSync = Time.realtimeSinceStartup;
        timezone = mtimezone;
    }

    //==================================================================================
    public int CurServerTime
    {
        // Example: synced to 1000 at realtime 5.0; at realtime 12.6 the rounded 7.6 seconds give
        // 1008.
        get { return nLastSyncServerTime + Mathf.RoundToInt(Time.realtimeSinceStartup - fAppTimeAtSync); }
    }


    //=================================================================================
    //判断是否是同一天
    public static bool IsSameDay(int nTime1, int nTime2)
    {
        // Days are cut at UTC midnight here, whereas Time32Conv.GetDay shifts by eight hours
        // first.
        int Day1 = nTime1 / (24 * 60 * 60);
        int Day2 = nTime2 / (24 * 60 * 60);

        return Day1 == Day2;
    }

    public DateTime GetDateTimeByTime32(int time32)
    {
        int delta = (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalSeconds;
        DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
        DateTime time = dtStart.AddSeconds(time32 + delta);
        return time;
    }

    public long GetNowTick(long lTime)
    {
        // Ticks are 100 ns, so dividing by 10000 yields milliseconds.
        return (lTime - 621355968000000000/* 1970-1-1 */) / 10000;
    }

    public long FromDateTime(DateTime dateTime)
    {
        // 格林威治时间
        System.DateTime longdate = new System.DateTime(1970, 1, 1);
        return (dateTime.Ticks - longdate.Ticks) / 10000000 - 8 * 3600;
    }

    public DateTime ConvertIntDateTime(long lTime)
    {
        System.DateTime time = System.DateTime.MinValue;
        time = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(lTime);//C#:java时间戳用此转换成C#时间
        return time;
    }
}
