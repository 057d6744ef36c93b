using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Net;

namespace WellaFen.C4U
{
    internal static class C4UConfig
    {
        /// <summary>
        /// Wellafen.C4U config file url
        /// </summary>
        private const string Url = "http://s.example/r/appdata/WellaFen_Windows_Desktop_C4U.xml";

        /// <summary>
        /// C4U sand box config file url
        /// </summary>
        private const string SandBoxUrl = "http://s.example/r/appdata/Test_WellaFen_Windows_Desktop_C4U.xml";

        /// <summary>
        /// Get C4U config file from web.
        /// </summary>
        /// <param name="isSandBox">The flag value to indicate that if user use sand box</param>
        /// <returns></returns>
        public static string GetConfigFile(bool isSandBox = false)
        {

            // The flag selects the test config file instead of the live one. Both are fetched the
            // same way.
            var url = isSandBox ? SandBoxUrl : Url;
            WebClient client = new WebClient();
            client.Encoding = Encoding.UTF8;
            // Network or HTTP failures throw here. DoCheck catches them and raises
            // CheckUpdateError.
            return client.DownloadString(url);
        }

        /// <summary>
        /// Parse the c4u config xml.
        /// </summary>
        /// <param name="configXml">The c4u config xml.</param>
        /// <returns></returns>
        public static IEnumerable<Product> FromXml(string configXml)
        {
            // Malformed XML throws here. Only direct Product children of the root element are
            // read.
            var doc = XElement.Parse(configXml);

            // The list is built eagerly, so a bad Product entry fails this call rather than a
            // later enumeration.
            List<Product> productList = new List<Product>();

            doc.Elements("Product").ForEach(e =>
            {
                productList.Add(Product.FromXElement(e));
            });

            return productList;
        }
    }
}
