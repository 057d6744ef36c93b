using System;
using System.Globalization;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Application
{
    /// <summary>
    /// Request Web Service has same effect of query PC update and notification parameters
    /// </summary>.
    public class UpdateArgs
    {
        /// <summary>
        /// Backing field for PurchaseDialogOption. It starts null, so PDO is omitted until a value
        /// is assigned.
        /// </summary>
        private PurchaseDialogOption? _option = null;

        /// <summary>
        /// user's device identifier
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// the time when application is installed
        /// </summary>
        public DateTime? InstalledDate { get; set; }

        /// <summary>
        /// the package identifier of application
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// the OS platform on which application is running
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// the language of application
        /// </summary>
        public CultureInfo Language { get; set; }

        /// <summary>
        /// the version of application
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// the system module name of device
        /// </summary>
        public string PhoneModel { get; set; }

        /// <summary>
        /// the name of system vendor
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// the mobile operator code, Optional field.
        /// </summary>
        public string CarrierNumber { get; set; }

        /// <summary>
        /// additional string that transparently pass to tianshu Web Service
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        /// Imei or UUID string that can be used to identify the unique device, Optional field.
        /// </summary>
        public string Imei { get; set; }

        /// <summary>
        /// User's id that in string format instead of user token,
        /// in some upload server environment, it sames to machine id.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// The name-card number has collected so far, across all user accounts on this device, Optional field.
        /// </summary>
        public int? CardNumInCardHolder { get; set; }

        /// <summary>
        /// The number of times this device logged in with this product after last query, Optional field.
        /// </summary>
        public int? LaunchTimesAfterLastQuery { get; set; }

        /// <summary>
        /// Where is purchase dialog option(Ad, stop, payment), Optional field.
        /// </summary>
        public PurchaseDialogOption? PurchaseDialogOption
        {
            get { return _option; }
            set 
            {
                // Assigning null is ignored, so once set the option can't be cleared and PDO keeps
                // being sent.
                if (value.HasValue)
                {
                    _option = value.Value;
                }
            }
        }

        /// <summary>
        /// last received notification message number, Optional field.
        /// </summary>
        public int? LastReceivedNotificationNumber { get; set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="UpdateArgs"/> class with essential parameters.
        /// </summary>
        /// <param name="deviceId">
        /// user's device identifier
        /// </param>
        /// <param name="installedDate">
        /// the time when application is installed
        /// </param>
        /// <param name="product">
        /// the package identifier of application
        /// </param>
        /// <param name="platform">
        /// the OS platform on which application is running
        /// </param>
        /// <param name="language">
        /// the language of application running
        /// </param>
        /// <param name="productVersion">
        /// the version of application
        /// </param>
        public UpdateArgs(
            string deviceId, DateTime? installedDate, 
            string product, string platform, CultureInfo language, string productVersion
            )
        {
            // DeviceId, Product, Platform, Language and ProductVersion are always written by
            // ToUrlString, so none of them may be null. InstalledDate may be null.
            DeviceId = deviceId;
            InstalledDate = installedDate;
            Product = product;
            Platform = platform;
            Language = language;
            ProductVersion = productVersion;
        }

        /// <summary>
        /// Formats Update Request arguments As Url String
        /// </summary>
        /// <returns>
        /// Update Request arguments As Url String
        /// </returns>
        public string ToUrlString()
        {
            // The required fields come first in a fixed order. Optional strings follow only when
            // not whitespace, and optional numbers and the option only when not null.
            var sb = new StringBuilder();
            sb.Append(string.Format("&ID={0}", System.Uri.EscapeDataString(DeviceId)));
            // D is always present. A null date sends "D=" with no value; otherwise the value is
            // eight digits: year, month, day.
            sb.Append(string.Format("&D={0}", null == InstalledDate ? string.Empty : InstalledDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
            sb.Append(string.Format("&P={0}", System.Uri.EscapeDataString(Product)));
            sb.Append(string.Format("&PL={0}", System.Uri.EscapeDataString(Platform)));
            // The hyphen is replaced by an underscore, so "en-US" is sent as "en_US". A null
            // Language throws NullReferenceException here.
            sb.Append(string.Format("&LANG={0}", Language.Name.Replace('-', '_')));
            sb.Append(string.Format("&PV={0}", System.Uri.EscapeDataString(ProductVersion)));
            if (!string.IsNullOrWhiteSpace(PhoneModel))
            {
                sb.Append(string.Format("&M={0}", System.Uri.EscapeDataString(PhoneModel)));
            }

            if (!string.IsNullOrWhiteSpace(Vendor))
            {
                sb.Append(string.Format("&VE={0}", System.Uri.EscapeDataString(Vendor)));
            }

            if (!string.IsNullOrWhiteSpace(CarrierNumber))
            {
                sb.Append(string.Format("&N={0}", System.Uri.EscapeDataString(CarrierNumber)));
            }

            if (!string.IsNullOrWhiteSpace(Operation))
            {
                sb.Append(string.Format("&OP={0}", System.Uri.EscapeDataString(Operation)));
            }

            if (!string.IsNullOrWhiteSpace(Imei))
            {
                sb.Append(string.Format("&IMEI={0}", System.Uri.EscapeDataString(Imei)));
            }

            if (!string.IsNullOrWhiteSpace(UserId))
            {
                sb.Append(string.Format("&USERID={0}", System.Uri.EscapeDataString(UserId)));
            }

            // The check is for null, not zero, so a count of 0 is still sent as "CH=0".
            if (null != CardNumInCardHolder)
            {
                // The invariant culture keeps the number as plain digits, whatever the current
                // culture is.
                sb.Append(string.Format("&CH={0}", CardNumInCardHolder.Value.ToString(CultureInfo.InvariantCulture)));
            }

            if (null != LaunchTimesAfterLastQuery)
            {
                sb.Append(string.Format("&CHC={0}", LaunchTimesAfterLastQuery.Value.ToString(CultureInfo.InvariantCulture)));
            }

            if (null != PurchaseDialogOption)
            {
                // Sent as the enum's underlying integer, not its name.
                sb.Append(string.Format("&PDO={0}", ((int)PurchaseDialogOption.Value).ToString(CultureInfo.InvariantCulture)));
            }

            if (null!= LastReceivedNotificationNumber)
            {
                sb.Append(string.Format("&LNN={0}", LastReceivedNotificationNumber.Value.ToString(CultureInfo.InvariantCulture)));
            }

            // Drops the '&' before ID, so the result starts with "ID=".
            return sb.ToString().Substring(1);
        }
    }
}
