/*
 * Holds the fields of a problem report and turns them into a query string. ToUrlString walks the
 * public instance properties declared on BugArgs and skips those that are null. It takes each key
 * from the property's Description attribute, falling back to the property name. Culture values are
 * written with '_' in place of '-', each value is escaped, and the pairs are joined with '&'. The
 * constructor sets only product, platform and version; the other fields are set through their
 * properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     问题提交参数
    /// </summary>
    public class BugArgs
    {
        #region Construct/Destruct

        public BugArgs(string product, string platform, string productVersion)
        {
            Product = product;
            Platform = platform;
            ProductVersion = productVersion;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     产品名
        /// </summary>
        [Description("P")]
        public string Product { get; set; }

        /// <summary>
        ///     平台
        /// </summary>
        [Description("PL")]
        public string Platform { get; set; }

        /// <summary>
        ///     产品版本
        /// </summary>
        [Description("PV")]
        public string ProductVersion { get; set; }

        /// <summary>
        ///     分类代号
        /// </summary>
        [Description("CID")]
        public string CategoryId { get; set; }

        /// <summary>
        ///     标题
        /// </summary>
        [Description("T")]
        public string Title { get; set; }

        /// <summary>
        ///     电子邮件
        /// </summary>
        [Description("E")]
        public string Email { get; set; }

        /// <summary>
        ///     语言
        /// </summary>
        [Description("LANG")]
        public CultureInfo Language { get; set; }

        /// <summary>
        ///     手机型号
        /// </summary>
        [Description("M")]
        public string PhoneModel { get; set; }

        /// <summary>
        ///     移动通讯号码
        /// </summary>
        [Description("N")]
        public string CarrierNumber { get; set; }

        #endregion

        #region Methods/Interface

        /// <summary>
        ///     从对象获得提交请求所需的路径字符串
        /// </summary>
        internal string ToUrlString()
        {
            // Example: Product "X", Platform "WP", ProductVersion "1.0" and everything else null
            // gives P=X&PL=WP&PV=1.0. Pair order follows what GetProperties returns, which .NET
            // does not promise to be declaration order. If every property is null, Aggregate has
            // no elements and throws InvalidOperationException.
            return typeof (BugArgs)
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .Where(prop => prop.GetValue(this, null) != null)
                .Select(prop =>
                        {
                            // Gets key from the Description attribute
                            var attrs = prop.GetCustomAttributes(typeof (DescriptionAttribute), false);
                            // Every property here has a Description, so the keys are short codes
                            // such as P, PL and LANG. A property added without one would be sent
                            // under its own name.
                            var key = attrs.Any() ? ((DescriptionAttribute) attrs[0]).Description : prop.Name;

                            var type = prop.PropertyType;
                            string value;
                            var objValue = prop.GetValue(this, null);
                            if (type == typeof (CultureInfo))
                            {
                                // Example: the culture zh-CN is sent as LANG=zh_CN.
                                value = ((CultureInfo)objValue).Name.Replace('-', '_');
                            }
                            else
                            {
                                value = objValue.ToString();
                            }

                            // Uri.EscapeDataString percent-encodes spaces, '&' and '=' in values
                            // so they cannot split the query. Keys are not escaped.
                            return key + "=" + Uri.EscapeDataString(value);
                        })
                .Aggregate((aggr, e) => aggr + "&" + e);
        }

        #endregion
    }
}
