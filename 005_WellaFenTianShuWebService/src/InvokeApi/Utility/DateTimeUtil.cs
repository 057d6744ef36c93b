/*
 * Converts between DateTime values and Unix-epoch counts in seconds or milliseconds, held as text.
 * Parsing treats the epoch as UTC and returns local time. Formatting converts to UTC first, so
 * values round-trip across time zones.
 */
using System;
using System.Globalization;

namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
  public static class DateTimeUtil
  {
    public static DateTime ParseSecondsFrom1970(this string secondsString)
    {
      // Commas are turned into points and the text is parsed with the invariant culture, so "12,5"
      // and "12.5" both mean 12.5 seconds.
      var seconds = double.Parse(secondsString.Replace(',', '.'),
        CultureInfo.InvariantCulture);

      var baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
      DateTime datetime;

      // If the value is too large for DateTime, it is divided by 1000 and tried again, so
      // millisecond input still works. For example, 1500000000000 overflows, while 1500000000
      // succeeds.
      while (true)
      {
        try
        {
          datetime = baseTime.AddSeconds(seconds).ToLocalTime();
        }
        catch
        {
          seconds /= 1000;
          continue;
        }

        break;
      }

      return datetime;
    }

    public static string GetSecondsFrom1970(this DateTime dateTime, bool noFraction = false)
    {
      var timeSpan = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1);

      if (noFraction)
      {
        // The cast truncates, so 90.9 seconds yields "90".
        return ((int) (timeSpan.TotalSeconds)).ToString(CultureInfo.InvariantCulture);
      }

      return timeSpan.TotalSeconds.ToString(CultureInfo.InvariantCulture);
    }

    public static TimeSpan TimeSpanFromNow(this string secondsString)
    {
      var dateTime = ParseSecondsFrom1970(secondsString);
      return dateTime - DateTime.Now;
    }


    /// <summary>
    ///   1970年1月1日到secondsString的时间，单位为毫秒  
    /// </summary>
    public static DateTime ParseMillionSecondsFrom1970(string secondsString)
    {
      var seconds = double.Parse(secondsString.Replace(',', '.'),
        CultureInfo.InvariantCulture);

      var baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

      seconds /= 1000;

      return baseTime.AddSeconds(seconds).ToLocalTime();
    }

    /// <summary>
    /// 1970年1月1日到dateTime的时间，单位为毫秒
    /// </summary>
    public static string GetMillionSecondsFrom1970(DateTime dateTime)
    {
      var timeSpan = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1);

      var milliseconds = timeSpan.TotalMilliseconds.ToString(CultureInfo.InvariantCulture);

      // Keeps the digits before the point and drops the fraction, so "1500000000123.4" becomes
      // "1500000000123".
      return milliseconds.Split('.')[0];
    }
  }
}
