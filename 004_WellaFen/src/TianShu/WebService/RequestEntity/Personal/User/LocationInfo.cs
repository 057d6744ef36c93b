/*
 * Location record whose string properties convert to and from the forms used in the user status
 * XML. The authority is a lowercase word, the time goes through DateTimeUtil's seconds-from-1970
 * helpers, and the coordinates are comma-separated numbers in invariant culture. UserInfo's parser
 * assigns these string properties, and UserStatus.GenerateXml reads them back.
 */
using System;
using System.Globalization;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 定位信息。
    /// </summary>
    public class LocationInfo
    {
        /// <summary>
        /// 获取或设置定位数据的权限。
        /// </summary>
        public LocationAuthority Authority { get; set; }

        /// <summary>
        /// 获取或设置定位时间。
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 获取或设置定位精度。
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// 获取或设置纬度。
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// 获取或设置经度。
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// 获取或设置高度。
        /// </summary>
        public double Altitude { get; set; }

        /// <summary>
        /// 获取或设置定位数据的权限。
        /// </summary>
        public string AuthorityString
        {
            // Lowercases the enum name, so Hidden becomes "hidden", which is the form the setter
            // accepts.
            get { return Authority.ToString().ToLowerInvariant(); }
            set
            {
                // Matching ignores case, so "Public" and "PUBLIC" both work. Any other word throws
                // NotSupportedException, and a null value fails in ToLowerInvariant.
                if (value.ToLowerInvariant() == "hidden")
                {
                    Authority = LocationAuthority.Hidden;
                }
                else if (value.ToLowerInvariant() == "public")
                {
                    Authority = LocationAuthority.Public;
                }
                else
                {
                    throw new NotSupportedException("Cannot parse Authority.");
                }
            }
        }

        /// <summary>
        /// 获取或设置定位时间的字符串形式。
        /// </summary>
        public string TimeString
        {
            // Both conversions are delegated to DateTimeUtil, so the text format is whatever those
            // two helpers produce and accept.
            get { return DateTimeUtil.GetSecondsFrom1970(Time, false); }
            set { Time = DateTimeUtil.ParseSecondsFrom1970(value); }
        }

        /// <summary>
        /// 获取或设置定位信息内容的字符串形式。
        /// </summary>
        public string ContentString
        {
            // Always writes three parts. For example, latitude 31.2, longitude 121.5 and altitude
            // 0 give "31.2,121.5,0", and invariant culture keeps the decimal point as a dot.
            get { return string.Join(",", Latitude.ToString(CultureInfo.InvariantCulture), Longitude.ToString(CultureInfo.InvariantCulture), Altitude.ToString(CultureInfo.InvariantCulture)); }
            set
            {
                // Null or empty input leaves all three coordinates at their previous values.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                var items = value.Split(',');
                // A single value such as "31.2" is rejected, so at least one comma is required.
                if (items.Length < 2)
                {
                    throw new FormatException("The content string must at least contain latitude and longitude two parts.");
                }

                try
                {
                    Latitude = double.Parse(items[0], CultureInfo.InvariantCulture);
                    Longitude = double.Parse(items[1], CultureInfo.InvariantCulture);

                    // Altitude is read only when there are exactly three parts. With two parts it
                    // keeps its previous value, and with four or more parts it is also left
                    // untouched.
                    if (items.Length == 3)
                    {
                        Altitude = double.Parse(items[2], CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    // Any parse failure, for example "abc,1", is rethrown as a FormatException
                    // with the original exception as its inner exception. A latitude that was
                    // already parsed stays assigned.
                    throw new FormatException("Content string format error.", ex);
                }
            }
        }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // Authority is printed first even though it is argument 4, followed by the coordinates
            // and then the time.
            return string.Format("{4} ({0}, {1}, {2}) : {3}", Latitude, Longitude, Altitude, Time, Authority);
        }
    }
}
