/*
 * Converts between DateTime and text in the fixed UTC form yyyy-MM-ddTHH:mm:ssZ, and between
 * DateTime and Unix seconds plus microseconds.
 */
using System;
using System.Globalization;

namespace Torravan.Platform.Commons.Util
{
  public static class DateTimeConverter
  {
    public static DateTime Parse(string s)
    {
      try
      {
        // AssumeUniversal without AdjustToUniversal gives local time, so ToUniversalTime is
        // applied. If parsing fails, DateTime.Parse with the current culture is tried, and any
        // exception it throws reaches the caller.
        var date = DateTime.ParseExact(s, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture,
                                               DateTimeStyles.AssumeUniversal);
        return date.ToUniversalTime();
      }
      catch
      {
        return DateTime.Parse(s).ToUniversalTime();
      }
    }

    public static bool TryParse(string s, out DateTime result)
    {
      try
      {
        // There is no fallback here. Any other text, including null, gives MinValue and false.
        result = DateTime.ParseExact(s, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture,
                                               DateTimeStyles.AssumeUniversal).ToUniversalTime();
        return true;
      }
      catch
      {
        result = DateTime.MinValue;
        return false;
      }
    }

    public static string ToString(DateTime value)
    {
      return value.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
    }
  }

  public sealed class UnixTimeConverter
  {
    const long baseTicks = 621355968000000000L;

    private UnixTimeConverter()
    {
    }

    public static DateTime FromUnixTimeToDateTime(long seconds, long usecs)
    {
      // A tick is 100 ns: 10,000,000 per second and 10 per microsecond. So seconds 1 and usecs 5
      // give baseTicks + 10,000,050.
      long ticks = seconds * 10000000 + baseTicks;
      ticks += usecs * 10;

      return new DateTime(ticks, DateTimeKind.Utc);
    }

    public static void FromDateTimeToUnixTime(DateTime dateTime, out long seconds, out long usecs)
    {
      long ticks = dateTime.Ticks - baseTicks;

      // Ticks are used as they are, whatever the Kind. Leftover ticks of 1,234,567 give 123,456
      // usecs, with the last 100-ns digit dropped. For times before baseTicks, both outputs are
      // negative.
      seconds = Math.DivRem(ticks, 10000000, out usecs);
      long nano100;
      usecs = Math.DivRem(usecs, 10, out nano100);
    }

    public static void FromDateTimeToUnixTime(TimeSpan timeSpan, out long seconds, out long usecs)
    {
      long ticks = timeSpan.Ticks;
      seconds = Math.DivRem(ticks, 10000000, out usecs);
      long nano100;
      usecs = Math.DivRem(usecs, 10, out nano100);
    }
  }
}
