using System.Globalization;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Application
{
    /// <summary>
    /// Values the parameters pass to Web Service while submit report a new bug
    /// </summary>
    public class BugArgs 
    {
        /// <summary>
        /// The sending package identifier.
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Specifies the OS in which the application is running,
        /// such as:s "Windows 7 x64" or "Ubuntu X64".
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// The version of application.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// The category of the bug, Optional field.
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// The title of description of the bug, Optional field.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The customer email, Optional field.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// The language of application undered which the bug occurs, Optional field.
        /// </summary>
        public CultureInfo Language { get; set; }

        /// <summary>
        /// The phone model number, Optional field.
        /// </summary>
        public string PhoneModel { get; set; }

        /// <summary>
        /// The carrier number, Optional field.
        /// </summary>
        public string CarrierNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of this <see cref="BugArgs"/> class with essential parameters.
        /// </summary>
        /// <param name="product">
        /// The sending package identifier.
        /// </param>
        /// <param name="platform">
        /// Specifies the OS in which the application is running.
        /// </param>
        /// <param name="productVersion">
        /// the version of application.
        /// </param>
        public BugArgs(string product, string platform, string productVersion)
        {
            // These three are always sent, so none may be null: EscapeDataString throws
            // ArgumentNullException on null.
            Product = product;
            Platform = platform;
            ProductVersion = productVersion;
        }

        /// <summary>
        /// Builds the query string with no leading separator. Optional string fields that are null,
        /// empty or whitespace are left out entirely.
        /// </summary>
        internal string ToUrlString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("&P={0}", System.Uri.EscapeDataString(Product)));
            sb.Append(string.Format("&PL={0}", System.Uri.EscapeDataString(Platform)));
            sb.Append(string.Format("&PV={0}", System.Uri.EscapeDataString(ProductVersion)));
            if (!string.IsNullOrWhiteSpace(CategoryId))
            {
                sb.Append(string.Format("&CID={0}", System.Uri.EscapeDataString(CategoryId)));
            }

            if (!string.IsNullOrWhiteSpace(Title))
            {
                sb.Append(string.Format("&T={0}", System.Uri.EscapeDataString(Title)));
            }

            if (!string.IsNullOrWhiteSpace(Email))
            {
                sb.Append(string.Format("&E={0}", System.Uri.EscapeDataString(Email)));
            }

            if (null != Language)
            {
                // The culture name is not escaped. The hyphen becomes an underscore, so "zh-CN" is
                // sent as "zh_CN".
                sb.Append(string.Format("&LANG={0}", Language.Name.Replace('-', '_')));
            }

            if (!string.IsNullOrWhiteSpace(PhoneModel))
            {
                sb.Append(string.Format("&M={0}", System.Uri.EscapeDataString(PhoneModel)));
            }

            if (!string.IsNullOrWhiteSpace(CarrierNumber))
            {
                sb.Append(string.Format("&N={0}", System.Uri.EscapeDataString(CarrierNumber)));
            }

            // Every field starts with '&', and dropping the first character removes the leading
            // one. P is always appended, so the string is never empty here. Example:
            // "P=app&PL=Windows%207%20x64&PV=1.0".
            return sb.ToString().Substring(1);
        }
    }
}
