/*
 * Converts between Unix seconds and local-time DateTime values.
 */
using System;

public static class ConvertUnix
{

    public static DateTime UnixToDateTime(int u)
    {
        // Unix timestamp is seconds past epoch
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // E.g. u = 86400 is 2 Jan 1970 00:00 UTC before the local shift.
        dt = dt.AddSeconds(u).ToLocalTime();
        return dt;
    }

    public static int DateTimeToUnix(DateTime dt)
    {
        DateTime sTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Unspecified kinds count as local time; ToInt32 rounds and throws OverflowException
        // beyond the int range.
        return Convert.ToInt32((TimeZoneInfo.ConvertTimeToUtc(dt) - sTime).TotalSeconds);
    }

    public static int CurrentUnixTimestamp()
    {
        return DateTimeToUnix(DateTime.UtcNow);
    }
}
