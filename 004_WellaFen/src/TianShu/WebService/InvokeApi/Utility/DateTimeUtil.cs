/*
 * Converts between DateTime values and counts of seconds or milliseconds since 1 January 1970,
 * treating that origin as UTC. Parsing accepts a comma as the decimal separator and returns local
 * time. Formatting converts to UTC first and writes invariant-culture text. TimeSpanFromNow builds
 * on the seconds parser to give the span from now to a timestamp.
 */
using System;
using System.Linq;
using System.Globalization;

namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
    public static class DateTimeUtil
    {
        /// <summary>
        /// get a local DateTime from a count of seconds since 1970
        /// </summary>
        /// <param name="secondsString"></param>
        /// <returns></returns>
        public static DateTime ParseSecondsFrom1970(string secondsString)
        {
            // Replacing ',' with '.' lets "1,5" and "1.5" both parse as 1.5 under the invariant
            // culture. Null input throws before any parsing.
            var seconds = double.Parse(secondsString.Replace(',', '.'), CultureInfo.InvariantCulture);
            var time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            DateTime retval;
            while (true)
            {
                try
                {
                    // The origin has an unspecified kind, which ToLocalTime treats as UTC. If
                    // AddSeconds throws because the result is outside the DateTime range, the
                    // value is divided by 1000 and retried. A millisecond count such as
                    // 1700000000000 is therefore read as 1700000000 seconds.
                    retval = time.AddSeconds(seconds).ToLocalTime();
                    break;
                }
                catch
                {
                    seconds /= 1000;
                    continue;
                }
            }
            return retval;
        }

        public static string GetSecondsFrom1970(
            DateTime dateTime,
            bool noFraction = false)
        {
            var diffTime = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1);
            return noFraction
                     ? ((int)(diffTime.TotalSeconds)).ToString(CultureInfo.InvariantCulture)
                     : diffTime.TotalSeconds.ToString(CultureInfo.InvariantCulture);

        }

        public static TimeSpan TimeSpanFromNow(string secondsString)
        {
            // Negative when the timestamp lies in the past.
            return ParseSecondsFrom1970(secondsString) - DateTime.Now ;
        }


        /// <summary>
        /// get a local DateTime from a count of milliseconds since 1970
        /// </summary>
        /// <param name="secondsString"></param>
        /// <returns></returns>
        public static DateTime ParseMillionSecondsFrom1970(string secondsString)
        {
            var seconds = double.Parse(secondsString.Replace(',', '.'), CultureInfo.InvariantCulture);
            var time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Unlike ParseSecondsFrom1970 there is no retry, so a value outside the DateTime range
            // makes AddSeconds throw.
            seconds /= 1000;
            return time.AddSeconds(seconds).ToLocalTime();
        }

        public static string GetMillionSecondsFrom1970(
            DateTime dateTime)
        {
            var diffTime = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1);

            var milliseconds = diffTime.TotalMilliseconds.ToString(CultureInfo.InvariantCulture);
            // Keeps the integer part of the text, so 1234.5 ms becomes "1234" and -1234.5 becomes
            // "-1234".
            return milliseconds.Split('.')[0];
        }


    }
}
