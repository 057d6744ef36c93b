/*
 * Holds the device, product and usage details of an update query and turns them into a URL query
 * string. The constructor fills the six values that ToUrlString always writes. The other
 * properties are optional and are appended only when set, in a fixed order. Numbers are formatted
 * in the invariant culture, so the output does not change with the device's locale.
 */
using System;
using System.Text;
using System.Globalization;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Application
{
    public class UpdateArgs
    {
        public string DeviceId { get; set; }
        public DateTime? InstalledDate { get; set; }
        public string Product { get; set; }
        public string Platform { get; set; }
        public CultureInfo Language { get; set; }
        public string ProductVersion { get; set; }
        public string PhoneModel { get; set; }
        public string Vendor { get; set; }
        public string CarrierNumber { get; set; }
        public string Operation { get; set; }
        public string Imei { get; set; }
        public string UserId { get; set; }
        public int? CardNumInCardHolder { get; set; }
        public int? LaunchTimesAfterLastQuery { get; set; }
        
        /// <summary>
        /// Backing field for PurchaseDialogOption; only the property setter writes it.
        /// </summary>
        private PurchaseDialogOption? _option;
        public PurchaseDialogOption? PurchaseDialogOption 
        {
            get
            {
                return _option;
            }
            // A null assignment is ignored, so once an option has been set it cannot be cleared
            // back to null, and PDO keeps being sent.
            set
            {
                if(value != null)
                    _option = value.Value;
            }
        }
        public int? LastReceivedNotificationNumber { get; set; }

        /// <summary>
        /// <param name="deviceId">客戶端的 device ID</param>
        /// <param name="installedDate">日期</param>
        /// <param name="product">產品識別, ex: NCS = NameCardScan, NCM = NameCardManager</param>
        /// <param name="platform">平台識別, ex: ANDROID, WP, IOS</param>
        /// <param name="language">SDK 設定的語言, ex: 繁中 = zh-TW, 簡中 = zh-CN</param>
        /// <param name="productVersion">產品的版本</param>
        /// </summary>
        public UpdateArgs(string deviceId, DateTime? installedDate, string product,
                          string platform, CultureInfo language, string productVersion)
        {
            DeviceId = deviceId;
            InstalledDate = installedDate;
            Product = product;
            Platform = platform;
            Language = language;
            ProductVersion = productVersion;
        }

        /// <summary>
        /// Builds a chain of "&amp;key=value" pairs and drops the leading "&amp;", so the result
        /// starts with "ID=". Language is used without a null check, and DeviceId, Product,
        /// Platform and ProductVersion go through Uri.EscapeDataString, so all of them must be set
        /// before calling.
        /// </summary>
        public string ToUrlString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("&ID={0}", Uri.EscapeDataString(DeviceId)));
            // The D key is always present. A null InstalledDate writes the key with nothing after
            // the equals sign; otherwise the value is an eight-digit year-month-day string
            // formatted with the invariant culture.
            sb.Append(string.Format("&D={0}", InstalledDate == null ? "" : InstalledDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
            sb.Append(string.Format("&P={0}", Uri.EscapeDataString(Product)));
            sb.Append(string.Format("&PL={0}", Uri.EscapeDataString(Platform)));
            // Unlike the other fields that are always written, the culture name is not escaped;
            // its hyphens become underscores, so zh-CN is sent as zh_CN.
            sb.Append(string.Format("&LANG={0}", Language.Name.Replace('-', '_')));
            sb.Append(string.Format("&PV={0}", Uri.EscapeDataString(ProductVersion)));

            if (!string.IsNullOrWhiteSpace(PhoneModel))
                sb.Append(string.Format("&M={0}", Uri.EscapeDataString(PhoneModel)));

            if (!string.IsNullOrWhiteSpace(Vendor))
                sb.Append(string.Format("&VE={0}", Uri.EscapeDataString(Vendor)));

            if (!string.IsNullOrWhiteSpace(CarrierNumber))
                sb.Append(string.Format("&N={0}", Uri.EscapeDataString(CarrierNumber)));

            if (! string.IsNullOrWhiteSpace(Operation))
                sb.Append(string.Format("&OP={0}", Uri.EscapeDataString(Operation)));

            if (! string.IsNullOrWhiteSpace(Imei))
                sb.Append(string.Format("&IMEI={0}", Uri.EscapeDataString(Imei)));

            if (! string.IsNullOrWhiteSpace(UserId))
                sb.Append(string.Format("&USERID={0}", Uri.EscapeDataString(UserId)));

            if (CardNumInCardHolder != null)
                sb.Append(string.Format("&CH={0}", CardNumInCardHolder.Value.ToString(CultureInfo.InvariantCulture)));

            if (LaunchTimesAfterLastQuery != null)
                sb.Append(string.Format("&CHC={0}", LaunchTimesAfterLastQuery.Value.ToString(CultureInfo.InvariantCulture)));

            // Sends the option's integer value, not its name.
            if (PurchaseDialogOption != null)
                sb.Append(string.Format("&PDO={0}", ((int) PurchaseDialogOption.Value).ToString(CultureInfo.InvariantCulture)));

            if (LastReceivedNotificationNumber != null)
                sb.Append(string.Format("&LNN={0}", LastReceivedNotificationNumber.Value.ToString(CultureInfo.InvariantCulture)));

            return sb.ToString().Substring(1);
        }
    }
}
