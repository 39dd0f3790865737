/*
 * Converts between DateTime, Unix seconds held in an int, and the "yyyy-MM-dd HH:mm:ss" text form.
 */
using System;
using UnityEngine;

/// <summary>
/// Commonユーティリティ
/// </summary>
public static class CommonUtil
{
    /// <summary>端末から見た現在の日時</summary>
    public static int deviceTime
    {
        get { return dt2ut(DateTime.Now); }
    }

    /// <summary>日時からUNIXタイムへ変換</summary>
    public static int dt2ut(DateTime targetTime)
    {
        var unixTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Converting to UTC first makes local times count from the UTC epoch; fractional seconds
        // are truncated by the int cast.
        targetTime = targetTime.ToUniversalTime();
        var t = (int)(targetTime - unixTime).TotalSeconds;
        return t;
    }

    /// <summary>UNIXタイムから日時へ変換</summary>
    public static DateTime ut2dt(int targetTime)
    {
        var unixTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        DateTime d = unixTime.AddSeconds(targetTime);
        // The epoch value has Unspecified kind, which ToLocalTime treats as UTC.
        return d.ToLocalTime();
    }

    /// <summary>日時から文字列へ変換</summary>
    public static string dt2str(DateTime targetTime)
    {
        return targetTime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>文字列から日時へ変換</summary>
    public static DateTime str2dt(string targetTime)
    {
        // Reads fixed positions, so the text must follow dt2str's layout: year at 0, month at 5,
        // day at 8, hour at 11, minute at 14 and second at 17. Shorter input throws.
        return new DateTime(
                            int.Parse(targetTime.Substring(0, 4)), // year
                            int.Parse(targetTime.Substring(5, 2)), // month
                            int.Parse(targetTime.Substring(8, 2)), // day
                            int.Parse(targetTime.Substring(11, 2)), // hour
                            int.Parse(targetTime.Substring(14, 2)), // minute
                            int.Parse(targetTime.Substring(17, 2)) // second
                           );
    }
}
