/*
 * Collects the device and application attributes for the update command and turns them into a
 * query string. Every property carries a DescriptionAttribute whose text is its short key in the
 * query. Six values come in through the constructor and the rest are set later. The
 * PurchaseDialogOption setter passes any non-null value through EnumValidater. ToUrlString
 * reflects over the properties declared on this class and drops those that are null. It formats
 * each remaining value by its type, escapes it, and joins the key=value pairs with '&'.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using WellaFen.Tianshu.Data;
using WellaFen.Tianshu.WebService.UserAPIs;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     <para>
    ///         update api用于客户端向WebService发送命令。
    ///     </para>
    ///     <para>
    ///         此文档说明的api能返回 Recommendation 的相关建议信息。
    ///     </para>
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         文档中只叙述了<b>文本格式</b>的http请求，
    ///         其结果是以此类对象的属性表达的。
    ///     </para>
    ///     <para>
    ///         文档的解释从略去的参数开始，这些参数可以从 WebServiceManager 对象中均可获得。
    ///     </para>
    ///     <list>
    ///         <listheader><b>以下列出这些参数，</b></listheader>
    ///         <item>DeviceId【ID】，由于被放置在标识上，所以在这里被省略。</item>
    ///         <item>InstalledDate【D】。</item>
    ///         <item>Product【P】。</item>
    ///         <item>Platform【PL】。</item>
    ///         <item>Language【LANG】。</item>
    ///         <item>ProductVersion【PV】。</item>
    ///         <item>PhoneModel【M】。</item>
    ///         <item>Vendor【VE】。</item>
    ///         <item>CarrierNumber【N】。</item>
    ///         <item>Operation【OP】。</item>
    ///         <item>Imei【IMEI】。</item>
    ///         <item>UserId【USERID】。</item>
    ///         <item>CardNumInCardHolder【CH】。</item>
    ///         <item>LaunchTimesAfterLastQuery【CHC】。</item>
    ///         <item>PurchaseDialogOption【PDO】。</item>
    ///         <item>LastReceivedNotificationNumber【LNN】。</item>
    ///     </list>
    /// </remarks>
    public class UpdateArgs
    {
        /// <summary>
        /// The backing field lets the setter below validate values. It is null until a value is
        /// set.
        /// </summary>
        private PurchaseDialogOption? _option;

        /// <summary>
        ///     机器ID。
        ///     这个ID在应用程序的声明周期中保持不变。
        /// </summary>
        [Description("ID")]
        public String DeviceId { get; set; }

        /// <summary>
        ///     安装日期。
        /// </summary>
        [Description("D")]
        public DateTime InstalledDate { get; set; }

        /// <summary>
        ///     留给应用程序来定义的信息。
        /// </summary>
        [Description("P")]
        public String Product { get; set; }

        /// <summary>
        ///     机器平台。
        /// </summary>
        [Description("PL")]
        public String Platform { get; set; }

        /// <summary>
        ///     机器语言。
        /// </summary>
        [Description("LANG")]
        public CultureInfo Language { get; set; }

        /// <summary>
        ///     应用程序的版本。
        /// </summary>
        [Description("PV")]
        public String ProductVersion { get; set; }

        /// <summary>
        ///     硬件制造商名称。
        /// </summary>
        [Description("M")]
        public String PhoneModel { get; set; }

        /// <summary>
        ///     此字段也由硬件制造商定义，似乎没用。
        /// </summary>
        [Description("VE")]
        public String Vendor { get; set; }

        /// <summary>
        ///     用户的OC/UserName。
        /// </summary>
        [Description("N")]
        public String CarrierNumber { get; set; }

        /// <summary>
        ///     与DeviceId略有区别的字段，属于识别。
        /// </summary>
        [Description("OP")]
        public String Operation { get; set; }

        /// <summary>
        ///     IMEI编号。
        ///     <para>区分不同的设备。</para>
        /// </summary>
        [Description("IMEI")]
        public String Imei { get; set; }

        /// <summary>
        ///     通过API获得的服务器端标识。
        ///     相同的UserId可以接受云端服务的同步，也可以有多台设备拥有相同的UserId。
        /// </summary>
        [Description("USERID")]
        public String UserId { get; set; }

        /// <summary>
        ///     在Card Holder中名片的数量。
        /// </summary>
        [Description("CH")]
        public Int32? CardNumInCardHolder { get; set; }

        /// <summary>
        ///     应用程序自上次使用网络后已经启动的次数。
        ///     <para>使用网络后此值应被清0。</para>
        /// </summary>
        [Description("CHC")]
        public Int32? LaunchTimesAfterLastQuery { get; set; }

        /// <summary>
        ///     功能建议的序号。
        /// </summary>
        [Description("PDO")]
        public PurchaseDialogOption? PurchaseDialogOption {
            get { return _option; }
            set {
                // A non-null value is replaced by what EnumValidater.Validate returns, and null
                // clears the field without any check.
                if (value.HasValue)
                    _option = EnumValidater.Validate(value.Value);
                else
                    _option = null;
            }
        }

        /// <summary>
        ///     最后接收到的互动消息的序列号。
        ///     <para>初使状态此值应为0，此标识用于避免收到重复的互动消息。</para>
        /// </summary>
        [Description("LNN")]
        public Int32? LastReceivedNotificationNumber { get; set; }

        /// <summary>
        ///     用已知的建议ID、操作和识别来初始化 UpdateArgs 对象（这些项在源码中均为必填项，但 api 中并未声明）
        /// </summary>
        public UpdateArgs(
            String deviceId,
            DateTime installedDate,
            String product,
            String platform,
            CultureInfo language,
            String productVersion
            )
        {
            // None of these is checked for null. A null string or culture only drops that pair
            // from ToUrlString, while InstalledDate is a value type and is always sent.
            DeviceId = deviceId;
            InstalledDate = installedDate;
            Product = product;
            Platform = platform;
            Language = language;
            ProductVersion = productVersion;
        }

        /// <summary>
        ///     <para>将其转换为API可用的查询参数。</para>
        ///     <para>以只包含非空参数，且以类声明顺序为准。</para>
        /// </summary>
        /// <returns></returns>
        internal String ToUrlString()
        {
            // DeclaredOnly limits the scan to properties declared on UpdateArgs. A non-null boxed
            // InstalledDate always passes the Where filter, so Aggregate always receives at least
            // one pair.
            return typeof(UpdateArgs)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(info => info.GetValue(this, null) != null)
                .Select(info =>
                {
                    // The key is the Description text, such as "CH" for CardNumInCardHolder. A
                    // property without the attribute would fall back to its own name.
                    var descriptionAttributes =
                        info.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    var name = descriptionAttributes.Any()
                                   ? ((DescriptionAttribute)descriptionAttributes[0]).Description
                                   : info.Name;
                    string value;
                    // PropertyType is the declared type, so a nullable int with a value lands in
                    // the default branch with a boxed Int32.
                    var type = info.PropertyType;
                    var obj = info.GetValue(this, null);
                    if (type == typeof(DateTime))
                    {
                        // Only the date part is sent, as eight digits in the invariant culture, so
                        // the time of day is dropped.
                        value = ((DateTime)obj).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    }
                    else if (type == typeof(CultureInfo))
                    {
                        // A culture name such as "en-US" becomes "en_US".
                        value = ((CultureInfo)obj).Name.Replace('-', '_');
                    }
                    else if (type == typeof(PurchaseDialogOption?))
                    {
                        // The enum is sent as its underlying number, so a member whose value is 2
                        // is sent as "PDO=2".
                        value = ((Int32)(PurchaseDialogOption)obj).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Strings pass through unchanged, and numbers use ToString. For example,
                        // CardNumInCardHolder = 12 gives "CH=12".
                        value = obj.ToString();
                    }
                    // EscapeDataString also escapes reserved characters such as '&' and '=' inside
                    // a value.
                    return name + "=" + Uri.EscapeDataString(value);
                })
                .Aggregate((aggr, e) => aggr + "&" + e);
        }
    }
}
