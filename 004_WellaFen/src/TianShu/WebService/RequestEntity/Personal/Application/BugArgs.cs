/*
 * Collects the fields of a bug report and flattens them into a URL query string with short
 * parameter keys. The three constructor arguments are always written, the other properties are
 * written only when set, and the parameters always appear in a fixed order.
 */
using System;
using System.Text;
using System.Globalization;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Application
{
    /// <summary>
    /// Product, Platform and ProductVersion are always written, so they must be non-null or
    /// EscapeDataString throws.
    /// </summary>
    public class BugArgs
    {
        public string Product { get; set; }
        public string Platform { get; set; }
        public string ProductVersion { get; set; }
        public string CategoryId { get; set; }
        public string Title { get; set; }
        public string Email { get; set; }
        public CultureInfo Language { get; set; }
        public string PhoneModel { get; set; }
        public string CarrierNumber { get; set; }
        
        /// <summary>
        /// <param name="product">產品識別, ex: NCS = NameCardScan, NCM = NameCardManager</param>
        /// <param name="platform">平台識別, ex: ANDROID, WP, IOS</param>
        /// <param name="productVersion">產品的版本</param>
        /// </summary>
        public BugArgs(string product, string platform, string productVersion)
        {
            Product = product;
            Platform = platform;
            ProductVersion = productVersion;
        }

        /// <summary>
        /// Each parameter is appended with a leading "&amp;", and the first character is cut off at
        /// the end, so the result starts with "P=" and has no leading separator. Example: product
        /// "NCS", platform "IOS", version "1.0" and title "a b" give
        /// "P=NCS&amp;PL=IOS&amp;PV=1.0&amp;T=a%20b".
        /// </summary>
        internal string ToUrlString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("&P={0}", Uri.EscapeDataString(Product)));
            sb.Append(string.Format("&PL={0}", Uri.EscapeDataString(Platform)));
            sb.Append(string.Format("&PV={0}", Uri.EscapeDataString(ProductVersion)));
            
            // Optional text fields that are null, empty or whitespace-only are left out entirely
            // rather than sent empty.
            if (!string.IsNullOrWhiteSpace(CategoryId))
                sb.Append(string.Format("&CID={0}", Uri.EscapeDataString(CategoryId)));

            if (! string.IsNullOrWhiteSpace(Title))
                sb.Append(string.Format("&T={0}", Uri.EscapeDataString(Title)));

            if (!string.IsNullOrWhiteSpace(Email))
                sb.Append(string.Format("&E={0}", Uri.EscapeDataString(Email)));

            // The culture name is not escaped, and its hyphens become underscores, so zh-TW is
            // sent as LANG=zh_TW.
            if (Language != null)
                sb.Append(string.Format("&LANG={0}", Language.Name.Replace('-', '_')));

            if (!string.IsNullOrWhiteSpace(PhoneModel))
                sb.Append(string.Format("&M={0}", Uri.EscapeDataString(PhoneModel)));

            if (!string.IsNullOrWhiteSpace(CarrierNumber))
                sb.Append(string.Format("&N={0}", Uri.EscapeDataString(CarrierNumber)));

            return sb.ToString().Substring(1);
        }
    }
}
