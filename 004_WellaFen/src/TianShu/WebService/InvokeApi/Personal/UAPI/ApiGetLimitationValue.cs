/*
 * Fetches the free_cards limit value for the account and reads it out of an XML response.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System.Net;
    using System.Xml;

    public class ApiGetLimitationValue : ApiBase
    {
        private readonly string _token;

        public int FreeCardsNumber { get; private set; }

        public ApiGetLimitationValue(string token)
        {
            this._token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                        "get_lite_limit?token={0}&limit_name=free_cards",
                        this._token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Starts at 0, so a response without a matching Value element reports zero.
            this.FreeCardsNumber = 0;

            using (var reader = XmlReader.Create(response.GetResponseStream()))
            {
                while (reader.Read())
                {
                    // Only Value elements whose name attribute is free_cards count, and if several
                    // match, the last one read wins.
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != "Value")
                    {
                        continue;
                    }

                    var attribute = reader.GetAttribute("name");
                    if (!string.IsNullOrWhiteSpace(attribute) && attribute == "free_cards")
                    {
                        // Advancing once moves to the element's text node, whose Value is parsed,
                        // so <Value name="free_cards">5</Value> gives 5. An element with no text
                        // leaves a non-numeric value, and int.Parse throws.
                        reader.Read();
                        this.FreeCardsNumber = int.Parse(reader.Value);
                    }
                }
            }
        }
    }
}
