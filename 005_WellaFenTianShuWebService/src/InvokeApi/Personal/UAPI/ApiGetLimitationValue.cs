/*
 * Asks get_lite_limit for the free_cards limit and reads the remaining count from an XML reply.
 * HandleOkResponse streams the body with XmlReader and looks for Value elements whose name
 * attribute is free_cards. For each one it parses the node that follows as the count.
 */
using System.Net;
using System.Xml;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 查询额度
    /// </summary>
    public class ApiGetLimitationValue : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// The number of remained producable cards.
        /// </summary>
        public int FreeCardsNumber { get; private set; }

        /// <summary>
        /// 查询额度
        /// </summary>
        /// <param name="token"></param>
        public ApiGetLimitationValue(string token)
        {
            _token = token;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "get_lite_limit?" +
                    string.Format("token={0}&limit_name=free_cards", _token);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The count is reset first, so a reply with no matching element leaves it at 0 rather
            // than keeping a value from an earlier call.
            FreeCardsNumber = 0;

            // Analyze 

            using (var xmlReader = XmlReader.Create(response.GetResponseStream()))
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Every element is scanned and nothing ends the loop early, so if several
                        // free_cards entries appear, the last one wins.
                        if (xmlReader.Name == "Value")
                        {
                            var name = xmlReader.GetAttribute("name");
                            if (string.IsNullOrWhiteSpace(name) == false)
                            {
                                if (name == "free_cards")
                                {
                                    // Read moves from the start tag to its content, so for <Value
                                    // name="free_cards">5</Value> it lands on the text node "5".
                                    // Anything other than an integer at that position makes
                                    // int.Parse throw.
                                    xmlReader.Read();
                                    FreeCardsNumber = int.Parse(xmlReader.Value);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
